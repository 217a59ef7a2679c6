/*
 * Runs a one-time site upgrade when its button is clicked. It replaces web.config with
 * update/web.config and writes the current site path, name and connection string back into it. It
 * then creates and seeds C_Intro, and clears C_NewsClass and re-keys it with two new top-level
 * classes. Finally it deletes the update folder and Update.aspx and sends the user to default.aspx
 * through Terminator.
 */
using System;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Update
{
	public class Update_V21_V22 : Origin
	{
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Update_Click(object sender, EventArgs e)
        {

			// These settings are read before the copy because the copy overwrites the file they
			// come from.
			string spath  = CAppSettings.SitePath;
            string sname  = CAppSettings.SiteName;
            string sdata  = CAppSettings.DataLinkConnectionString;

			CFile.FileCopy("update/web.config", "web.config");
			CAppSettings.Set("Page.SitePath", spath);
            CAppSettings.Set("Page.SiteName", sname);
            CAppSettings.SetConnection("DataLink", sdata);

			new DBHelper().ExecuteNonQuery("CREATE TABLE [C_Intro] (ID autoincrement(1,1), Name varchar(50), NamePic varchar(150), NameIntro memo)");

			new DBHelper().ExecuteNonQuery("insert into C_Intro (Name, NamePic, NameIntro) values ('教授名称', 'upload/nopic1.gif', '这里输入主持人简介...' ) ");

            // Existing classes are deleted first, so after the upgrade only the two classes
            // inserted below remain, with OrderNum 20 and 10.
            new DBHelper().ExecuteNonQuery("delete from [C_NewsClass]");
            new DBHelper().ExecuteNonQuery("alter TABLE [C_NewsClass] alter column ID autoincrement(1,1) ");

            new DBHelper().ExecuteNonQuery("insert into C_NewsClass (ParentID, Name, OrderNum) values (0, '课程动态', 20) ");
            new DBHelper().ExecuteNonQuery("insert into C_NewsClass (ParentID, Name, OrderNum) values (0, '学术动态', 10) ");

			CFile.FileDelete("update/web.config");
			CFile.DirectoryDelete("update");
            CFile.FileDelete("Update.aspx");
            new Terminator().Throw("升级成功", "default.aspx");
		}
	}
}
