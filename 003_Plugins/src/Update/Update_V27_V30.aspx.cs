/*
 * Upgrade page driven by the "action" query value. The school edition and the course edition each
 * have a database step and a file step, and "delete" removes the update folder and update.aspx.
 * The database steps wrap most schema statements in empty catch blocks, so a statement that fails,
 * for example one already applied, does not stop the rest. The data-conversion loops are not
 * wrapped. The file steps copy the logo, data file and config to the site root. They then delete
 * the old folders, copy in the new edition's files, restore the saved copies and delete the
 * temporary ones.
 */
using System;
using Zalmetec.Framework.Utils;
using System.Text;
using Zalmetec.Framework.Data;
using System.Data;

namespace Zalmetec.Jingpin.UI.Update
{
    public class Update_V27_V30 : Origin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // An empty or unknown action matches no case, and the page does nothing.
            string action = CFetch.Get("action");
            switch (action)
            {
                //更新数据库
                case "schooldatabase": SchoolDataBase(); break;
                // The action name is spelled "schoolefile", and links must use that exact
                // spelling.
                case "schoolefile": SchoolFile(); break;
                case "coursedatabase": CourseDataBase(); break;
                case "coursefile": CourseFile(); break;
                case "delete": DeleteUpdate(); break;
            }
        }

        #region 学校版

        /// <summary>
        /// 学校版更新数据库
        /// </summary>
        public void SchoolDataBase()
        {
            // The statements below use Access (Jet) SQL types such as Memo, short and
            // autoincrement.
            DBHelper DB = new DBHelper();

            try 
            { 
                // Widens Notice content to a Memo column.
                DB.ExecuteNonQuery("alter TABLE [C_Notice] ALTER COLUMN [Content] Memo"); 
            }
            catch 
            { 
            }


            try { 
                // Each dropped column has its own try block, so a column that is already gone does
                // not block the next drop.
                DB.ExecuteNonQuery("alter TABLE [C_User] Drop LastloginDate"); 
            }
            catch 
            { 
            }

            try
            {
                DB.ExecuteNonQuery("alter TABLE [C_User] Drop LastloginIP");
            }
            catch 
            { 
            }

            try
            {
                DB.ExecuteNonQuery("alter TABLE [C_User] Drop LoginNum");
            }
            catch 
            { 
            }

            // 删列
            try { DB.ExecuteNonQuery("alter TABLE [C_Course] Drop Name2"); } catch { }
            // 加列
            try { DB.ExecuteNonQuery("alter TABLE [C_Course] add column IsLannovex short"); } catch { }
            // IsLannovex and SiteWWW are filled by the course loop at the end of this method, so
            // these additions must come first.
            try { DB.ExecuteNonQuery("alter TABLE [C_Course] add column SiteWWW varchar(250)"); } catch { }
            // RecommendID is added empty.
            try { DB.ExecuteNonQuery("alter TABLE [C_Course] add column RecommendID varchar(250)"); } catch { }

            // 课程推荐表
            try
            {
                // Table for course recommendation categories.
                DB.ExecuteNonQuery("CREATE TABLE [C_CourseRecommend] (ID autoincrement(1,1) primary key, Name varchar(50), Recommend short, OrderNum short, InputDate datetime)");
            }
            catch { }


            // 创建评审表
            try
            {
                // [Table] and [Content] are bracketed because they are reserved words in this SQL.
                DB.ExecuteNonQuery("CREATE TABLE [C_RaterResults] (ID autoincrement(1,1) primary key, UserID short, CourseID short, [Table] varchar(250), [Content] Memo, CountNum short, InputDate datetime)");
            }
            catch { }
            try
            {
                // Rating table definitions, with ParentID for nesting.
                DB.ExecuteNonQuery("CREATE TABLE [C_RaterTable] (ID autoincrement(1,1) primary key, Name varchar(50), ParentID short, Recommend short, Content1 Memo, Content2 Memo, Num short, OrderNum short, InputDate datetime)");
            }
            catch { }
            try
            {
                // Rater accounts read by Rater.Login.GetLogin. PassWord stores a token, and
                // LastDate is the expiry.
                DB.ExecuteNonQuery("CREATE TABLE [C_RaterUser] (ID autoincrement(1,1) primary key, Name varchar(50), UserName varchar(50), PassWord varchar(50), CourseID varchar(250), LastDate datetime, InputDate datetime)");
            }
            catch { }

            // 权限组
            try
            {
                // Replaces group 1's permission list with a fixed list that begins and ends with a
                // comma.
                DB.ExecuteNonQuery("update c_usergroup set content=',C_Course,C_CourseType,C_CourseClass,C_CourseRecommend,C_Rater,C_RaterUser,C_RaterTable,C_RaterResults,C_News,C_NewsClass,C_Notice,C_Link,C_User,C_UserGroup,C_Log,C_DataBase,C_Config,' where id=1");
            }
            catch { }

            //课程判断
            DataView dv_c = DBHelperShortcut.Select("C_Course").Tables[0].DefaultView;
            // This loop is outside any try block, so a failing update here ends the action.
            for (int i = 0; i < dv_c.Count; i++)
            {
                if (dv_c[i]["DirName"].ToString().ToLower().Contains("http://"))
                    DB.ExecuteNonQuery("update C_Course set IsLannovex=1,SiteWWW='" + dv_c[i]["dirname"].ToString().Replace("'", "''") + "' where id=" + dv_c[i]["id"] + "");
                else
                    DB.ExecuteNonQuery("update C_Course set IsLannovex=0,SiteWWW='' where id=" + dv_c[i]["id"] + "");
            }
        }

        /// <summary>
        /// 学校版文件更新 
        /// </summary>
        public void SchoolFile()
        {
            // Path of the data file. It is copied out before the folders are deleted and restored
            // afterwards.
            string link = CAppSettings.DataLink;

            // Each backup must happen before the DirectoryDeleteAll calls below, or that content
            // is lost with the "Files" folder.
            CFile.FileCopy("Files\\Templates\\logo.png", "logo.png");
            // The data file is saved in the site root under its bare file name.
            CFile.FileCopy(link, CFile.FileName(link));
            // config.config is preferred. An older config.xml is saved under the name
            // config.config, so it is restored under that name.
            if (CFile.FileExists("Files\\Appsettings\\config.config"))
            {
                CFile.FileCopy("Files\\Appsettings\\config.config", "config.config");
            }
            else if (CFile.FileExists("Files\\Appsettings\\config.xml"))
            {
                CFile.FileCopy("Files\\Appsettings\\config.xml", "config.config");
            }
            // Removes the old program folders after the backups are made.
            CFile.DirectoryDeleteAll("admin");
            CFile.DirectoryDeleteAll("NeatUpload");
            CFile.DirectoryDeleteAll("System");
            CFile.DirectoryDeleteAll("Files");
            // Copies the school edition files from the update folder into the site root.
            CFile.DirectoryCopy("update//school", "");
            // Creates the file at the data path before the saved copy is copied back to it.
            CFile.FileCreate(link);
            // Restores the logo, config and data file into the new "Files" tree.
            CFile.FileCopy("logo.png", "Files\\Templates\\logo.png");
            CFile.FileCopy("config.config", "Files\\Appsettings\\config.config");
            CFile.FileCopy(CFile.FileName(link), link);
            // Removes the temporary root copies.
            CFile.FileDelete("logo.png");
            CFile.FileDelete("config.config");
            CFile.FileDelete(CFile.FileName(link));
        }

        #endregion


        #region 课程版

        /// <summary>
        /// 课程版更新数据库
        /// </summary>
        public void CourseDataBase()
        {
            // Course-edition schema changes. Each name-to-ID conversion adds the ID column, fills
            // it row by row and only then drops the old name column.
            DBHelper DB = new DBHelper();

            // 删除用户表无用列
            try { DB.ExecuteNonQuery("alter TABLE [C_User] Drop LastloginDate"); } catch { }
            try { DB.ExecuteNonQuery("alter TABLE [C_User] Drop LastloginIP"); } catch { }
            // Each drop is separately guarded so earlier runs do not block later ones.
            try { DB.ExecuteNonQuery("alter TABLE [C_User] Drop LoginNum"); } catch { }

            // 删列，改列类型
            try { DB.ExecuteNonQuery("alter TABLE [C_GuestBook] Drop type"); } catch { }
            // Widens Notice content to Memo, as in the school edition.
            try { DB.ExecuteNonQuery("alter TABLE [C_Notice] ALTER COLUMN [Content] Memo"); } catch { }

            // 用户分类
            try
            {
                // User categories that the new UserClass columns refer to.
                DB.ExecuteNonQuery("CREATE TABLE [C_UserClass] (ID autoincrement(1,1) primary key, Name varchar(50), OrderNum short, InputDate datetime)");
            }
            catch { }

            // 加 用户表 列
            try { DB.ExecuteNonQuery("alter TABLE [C_User] add column IsAdmin short"); } catch { }
            // UserClass is also added to C_TaskClass below.
            try { DB.ExecuteNonQuery("alter TABLE [C_User] add column UserClass short"); } catch { }
            // Gives every existing user IsAdmin=0 and UserClass=0.
            try { DB.ExecuteNonQuery("update C_User set IsAdmin=0,UserClass=0"); } catch { }

            // 课程作业加分类权限
            try { DB.ExecuteNonQuery("alter TABLE [C_TaskClass] add column UserClass short"); } catch { }

            // 修改日志ID
            try { DB.ExecuteNonQuery("alter TABLE [C_Log] add column UserID short"); } catch { }
            // Log rows are matched on the username column through UserNameID. Unmatched names get
            // "0".
            DataView dv = DBHelperShortcut.Select("c_log").Tables[0].DefaultView;
            for (int i = 0; i < dv.Count; i++)
                DB.ExecuteNonQuery("update c_log set UserID='" + UserNameID(dv[i]["name"].ToString()) + "' where id=" + dv[i]["id"]);
            // Dropped only after the loop has copied every name into UserID.
            try { DB.ExecuteNonQuery("alter TABLE [C_Log] Drop Name"); } catch { }
            
            // 修改作业ID
            try { DB.ExecuteNonQuery("alter TABLE [c_task] add column UserID short"); } catch { }
            // Tasks are matched on the name column through UserID, unlike logs.
            DataView dv_task = DBHelperShortcut.Select("c_task").Tables[0].DefaultView;
            for (int i = 0; i < dv_task.Count; i++)
                DB.ExecuteNonQuery("update c_task set UserID='" + UserID(dv_task[i]["name"].ToString()) + "' where id=" + dv_task[i]["id"]);
            try { DB.ExecuteNonQuery("alter TABLE [c_task] Drop Name"); } catch { }

            // 修改论坛
            try { DB.ExecuteNonQuery("alter TABLE [c_bbs] add column UserID short"); } catch { }
            // Forum posts are converted the same way as tasks.
            DataView dv_bbs = DBHelperShortcut.Select("c_bbs").Tables[0].DefaultView;
            for (int i = 0; i < dv_bbs.Count; i++)
                DB.ExecuteNonQuery("update c_bbs set UserID='" + UserID(dv_bbs[i]["name"].ToString()) + "' where id=" + dv_bbs[i]["id"]);
            try { DB.ExecuteNonQuery("alter TABLE [c_bbs] Drop Name"); } catch { }

            // 修改问题
            try { DB.ExecuteNonQuery("alter TABLE [c_faq] add column ReUserID short"); } catch { }
            // The old ReTeaID value is looked up as a user name, and the result goes to ReUserID.
            DataView dv_faq = DBHelperShortcut.Select("c_faq").Tables[0].DefaultView;
            for (int i = 0; i < dv_faq.Count; i++)
                DB.ExecuteNonQuery("update c_faq set ReUserID='" + UserID(dv_faq[i]["ReTeaID"].ToString()) + "' where id=" + dv_faq[i]["id"]);
            try { DB.ExecuteNonQuery("alter TABLE [c_faq] Drop ReTeaID"); } catch { }

            // 权限组
            try
            {
                // Replaces group 1's permission list with the course edition's fixed list.
                DB.ExecuteNonQuery("update c_usergroup set content=',C_Word,C_Intro,C_GuestBook,C_Faq,C_Task,C_TaskClass,C_Exam,C_ExamClass,C_Bbs,C_BbsClass,C_News,C_NewsClass,C_Photo,C_PhotoClass,C_Vocabulary,C_Notice,C_Link,C_User,C_UserGroup,C_UserClass,C_Log,C_DataBase,C_Config,C_Html,C_FileBrowse,' where id=1");
            }
            catch { }

            // 词典，图片，变更链接
            try
            {
                // Rewrites the two old query-style links to folder links.
                DB.ExecuteNonQuery("update c_word set Link='system/vocabulary/' where link='default.aspx?name=vocabulary'");
            }
            catch { }

            try
            {
                // Only rows whose link exactly equals the old value change.
                DB.ExecuteNonQuery("update c_word set Link='system/photo/' where link='default.aspx?name=photo'");
            }
            catch { }
        }

        /// <summary>
        /// 课程版文件更新
        /// </summary>
        public void CourseFile()
        {
            // Same backup, replace and restore sequence as SchoolFile, but it copies from the
            // course update folder.
            string link = CAppSettings.DataLink;

            CFile.FileCopy("Files\\Templates\\logo.png", "logo.png");
            CFile.FileCopy(link, CFile.FileName(link));
            if (CFile.FileExists("Files\\Appsettings\\config.config"))
            {
                CFile.FileCopy("Files\\Appsettings\\config.config", "config.config");
            }
            else if (CFile.FileExists("Files\\Appsettings\\config.xml"))
            {
                CFile.FileCopy("Files\\Appsettings\\config.xml", "config.config");
            }
            // Runs only after the backups above.
            CFile.DirectoryDeleteAll("admin");
            CFile.DirectoryDeleteAll("NeatUpload");
            CFile.DirectoryDeleteAll("System");
            CFile.DirectoryDeleteAll("Files");
            // Copies the course edition files from the update folder into the site root.
            CFile.DirectoryCopy("update//course", "");
            CFile.FileCreate(link);
            CFile.FileCopy("logo.png", "Files\\Templates\\logo.png");
            CFile.FileCopy("config.config", "Files\\Appsettings\\config.config");
            CFile.FileCopy(CFile.FileName(link), link);
            // After the config is restored, two new settings are created: "GuestBook.Passed" as
            // "false" and an empty "Page.TemplateBanner".
            CAppSettings.ConfigCreate("GuestBook.Passed", "false");
            CAppSettings.ConfigCreate("Page.TemplateBanner", "");
            // Removes the temporary root copies.
            CFile.FileDelete("logo.png");
            CFile.FileDelete("config.config");
            CFile.FileDelete(CFile.FileName(link));
        }

        #endregion

        /// <summary>
        /// 删除文件
        /// </summary>
        public void DeleteUpdate()
        {
            // Removes the update folder and update.aspx.
            CFile.DirectoryDeleteAll("update");
            CFile.FileDelete("update.aspx");
        }

        /// <summary>
        /// Doubles single quotes before the name goes into the condition, for example "a'b" becomes
        /// "a''b". A null name becomes empty, and a missing user returns "0".
        /// </summary>
        public string UserID(string name)
        {
            string value = (name ?? string.Empty).Replace("'", "''");
            if (DBHelperShortcut.Exists("c_user", "name = '" + value + "'"))
                return DBHelperShortcut.Row("c_user", "id", "name = '" + value + "'");
            else
                return "0";
        }

        /// <summary>
        /// Same as UserID, but it matches the username column instead of name.
        /// </summary>
        public string UserNameID(string name)
        {
            string value = (name ?? string.Empty).Replace("'", "''");
            if (DBHelperShortcut.Exists("c_user", "username = '" + value + "'"))
                return DBHelperShortcut.Row("c_user", "id", "username = '" + value + "'");
            else
                return "0";
        } 

        /// <summary>
        /// Joins the DirName of every course whose IsLannovex is "0" with "|". For example, "math"
        /// and "art" give "math|art". Trim removes the leading separator, and an empty table gives
        /// an empty string.
        /// </summary>
        public string CourseName()
        {
            StringBuilder sText = new StringBuilder();
            DataView dv_course = DBHelperShortcut.Select("c_course").Tables[0].DefaultView;
            for (int i = 0; i < dv_course.Count; i++)
            {
                // Rows with a null IsLannovex produce an empty string here and are left out.
                if (dv_course[i]["IsLannovex"].ToString() == "0")
                {
                    sText.Append("|");
                    sText.Append(dv_course[i]["DirName"].ToString());
                }
            }
            return sText.ToString().Trim('|');
        }
        
}
}
