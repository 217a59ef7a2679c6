/*
 * Upgrade step: clicking the button adds a Pic column to C_Exam, deletes Update.aspx, and then
 * shows a success message pointing to default.aspx.
 */
using System;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;

namespace Zalmetec.Jingpin.UI.Update
{
    public class Update_V22_V23 : Origin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected void Update_Click(object sender, EventArgs e)
        {
            DBHelper DB = new DBHelper();

            DB.ExecuteNonQuery("alter TABLE [C_Exam] add column Pic varchar(150) ");

            CFile.FileDelete("Update.aspx");

            new Terminator().Throw("升级成功", "default.aspx");
        }
    }
}
