/*
 * Administers course records, each of which may own a folder under Course holding a copied site
 * and its own Access database. On first load, a delete request removes the record, and also its
 * folder when IsGuqiu is "0"; an update request locks the directory name. On save, when the
 * IsGuqiu choice is "0", Manage_Click validates the input. It then either rewrites the first user
 * of the course's existing database or builds a new course folder from Course\Default. In every
 * case it ends by calling the base handler.
 */
using System;
using System.Text;
using Zalmetec.Framework;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Controls;
using Zalmetec.Jingpin.UI.Plugins;

namespace Zalmetec.Jingpin.UI.Admin
{
    /// <summary>
    /// 课程设置
    /// </summary>
    public class Course : Manage
    {
        protected CTextBox TB_DirName;
        protected CTextBox TB_Email;
        protected CTextBox TB_Name;
        protected CTextBox TB_Name1;
        protected CTextBox TB_UserName;
        protected CTextBox TB_UserPassword;
        protected CTextBox TB_DataBase;
        protected CRadioButtonList DDL_IsGuqiu;

        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (CFetch.Get("action") == "delete")
                {
                    // Both values are read before the Delete below, because once the row is gone
                    // its folder name can no longer be looked up.
                    string isGuqiu = DBHelperShortcut.Row("C_Course", "IsGuqiu", "id=" + CFetch.Get("ID", CheckGetEnum.Int));
                    string dirName = DBHelperShortcut.Row("C_Course", "DirName", "id=" + CFetch.Get("ID", CheckGetEnum.Int));
                    if (isGuqiu == "0")
                    {
                        CFile.DirectoryDeleteAll("Course\\" + dirName);
                    }
                    DBHelperShortcut.Delete("C_Course", "ID=" + CFetch.Get("ID", CheckGetEnum.Int));
                }
                else if (CFetch.Get("action") == "update")
                {
                    // The folder, database path and web.config are all derived from DirName, so
                    // the name is locked once the course exists.
                    TB_DirName.Enabled = false;
                }
            }
            base.Page_Load(sender, e);
        }

        protected override void Manage_Click(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            string ID = CFetch.Get("ID", CheckGetEnum.Int).ToString();
            string DirName = TB_DirName.Text.Trim();
            string Name = TB_Name.Text.Trim();

            // Any other IsGuqiu choice skips all folder and database work and only runs the base
            // save.
            if (DDL_IsGuqiu.ControlValue == "0")
            {
                if (!CRegExp.IsLetter(DirName) || string.IsNullOrEmpty(DirName))
                {
                    new Terminator().Throw(Language.Get("C_CourseDirName", "Note"));
                }
                if (!CRegExp.IsEmail(TB_Email.Text))
                {
                    new Terminator().Throw(Language.Get("C_CourseEmail", "Note"));
                }

                #region 数据库更改

                if (action == "update")
                {
                    // An empty password leaves the course's own login untouched. Otherwise the
                    // stored DataBase name locates the .mdb file, and user id 1 gets the new user
                    // name, a GenerateToken value of the password and the display name.
                    if (!string.IsNullOrEmpty(TB_UserPassword.Text))
                    {
                        string database = DBHelperShortcut.Row("C_Course", "DataBase", "id=" + ID);
                        //连接数据库
                        string path = "Course\\" + DirName + "\\Files\\Database\\" + database + ".mdb";
                        DBHelper dbHelper = new DBHelper(path, "System.Data.OleDb");
                        dbHelper.ExecuteNonQuery("update c_user set [username]='" + CText.SqlEncode(TB_UserName.Text) + "',[password]='" + CText.GenerateToken(TB_UserPassword.Text) + "',[name]='" + CText.SqlEncode(TB_Name1.Text) + "' where id=1");
                    }
                }
                else
                {
                    // DirName is compared lower-cased against "default" because that folder is the
                    // template every new course is copied from.
                    if (DBHelperShortcut.Exists("c_course", "dirname = '" + DirName + "'") || DirName.ToLower() == "default")
                    {
                        new Terminator().Throw(Language.Get("LikeError"));
                    }
                    CFile.DirectoryCopy("Course\\Default", "Course\\" + DirName);

                    // The first eight characters of a new GUID are hex digits. For example,
                    // DirName "math" with rand "3f2a9c1b" gives
                    // Course\math\Files\Database\math_3f2a9c1b.mdb.
                    string rand = System.Guid.NewGuid().ToString().Substring(0, 8);
                    string path = "Course\\" + DirName + "\\Files\\Database\\" + DirName + "_" + rand + ".mdb";

                    string configpath = "Course\\" + DirName + "\\web.config";
                    string configtxt = CFile.FileRead("Course\\" + DirName + "\\web.config", Encoding.UTF8);
                    // The copied web.config is repointed at the new database file name and at the
                    // course's own folder, replacing the template's values.
                    CFile.FileCreate(configpath, configtxt.Replace("files/database/jingpin.config", "files/database/" + DirName + "_" + rand + ".mdb").Replace("/course/default/", "/course/" + DirName + "/"), Encoding.UTF8);

                    // The template ships its database under a .config name. Moving it to path
                    // gives the new course its own .mdb, which the connection below opens.
                    CFile.FileMove("Course\\" + DirName + "\\Files\\Database\\Jingpin.config", path);

                    // Set before base.Manage_Click runs, so the form value carries the generated
                    // database name.
                    TB_DataBase.Text = DirName + "_" + rand;
                    CAppSettings.ConfigSet("Page.SiteName", Name, "Course\\" + DirName + "\\" + CAppSettings.ConfigPath);

                    DBHelper dbHelper = new DBHelper(path, "System.Data.OleDb");
                    dbHelper.ExecuteNonQuery("update c_user set [username]='" + CText.SqlEncode(TB_UserName.Text) + "',[password]='" + CText.GenerateToken(TB_UserPassword.Text) + "',[name]='" + CText.SqlEncode(TB_Name1.Text) + "' where id=1");
                    try
                    {
                        // Any exception from sending mail is swallowed, so the folder and database
                        // already created stay in place and the base save still runs.
                        CFetch.SendMail(TB_Email.Text, Name + "精品课程已经开通", "目录名：" + DirName + "<br />账号：" + TB_UserName.Text + "<br />密码：" + TB_UserPassword.Text, CAppSettings.ConfigGet("Email.Smtp"), CAppSettings.ConfigGet("Email.Name"), CAppSettings.ConfigGet("Email.Password"), CAppSettings.ConfigGet("Email.Form"));
                    }
                    catch
                    {
                    }
                }

                #endregion

            }

            base.Manage_Click(sender, e);
        }
    }
}
