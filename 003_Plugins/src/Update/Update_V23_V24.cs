/*
 * Upgrades stored data once: Update_Click appends "|1|10" to the config value of every c_examclass
 * row, then deletes Update.aspx and reports success with default.aspx as the next page.
 */
using System;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;

namespace Zalmetec.Jingpin.UI.Update
{
    public class Update_V23_V24 : Origin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void Update_Click(object sender, EventArgs e)
        {
            System.Data.DataView ex=DBHelperShortcut.Select("c_examclass").Tables[0].DefaultView;
            if (ex.Count > 0)
            {
                for (int i = 0; i < ex.Count; i++)
                {
                    DBHelper dh = new DBHelper();
                    // The suffix is appended, not set, so each run adds it again; for example, "a"
                    // becomes "a|1|10" after one run and "a|1|10|1|10" after two.
                    dh.ParameterAdd("@config", ex[i]["config"] + "|1|10");
                    dh.ParameterAdd("@id", ex[i]["ID"].ToString());
                    dh.ExecuteNonQuery("update c_examclass set config=@config where id=@id");
                    dh.ParameterClear();
                }
            }
            // The page file is deleted only after the loop has updated every row.
            CFile.FileDelete("Update.aspx");
            new Terminator().Throw("升级成功", "default.aspx");
        }
    }
}
