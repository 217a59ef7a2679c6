using System;
using System.Web.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;
using System.Data;

namespace Zalmetec.Jingpin.UI.Update
{
    public class Update_V30_V33 : Origin
    {
        /// <summary>
        /// Only the listed action values do any work; any other value, or none, does nothing. name
        /// and database are read on every request but used only by coursefileone.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            string name=CFetch.Get("name");
            string database=CFetch.Get("database");
            switch (action)
            {
                //更新文件
                case "schooldata": SchoolData(); break;
                case "schoolfile": SchoolFile(); break;
                case "courseall": CourseAll(); break;
                case "coursefile": CourseFile(); break;
                case "coursefileone": CourseFileOne(name,database); break;
            }
        }

        #region 学校版

        /// <summary>
        /// 学校版更新数据库
        /// </summary>
        public void SchoolData()
        {
            DBHelper DB = new DBHelper();

            try
            {
                DB.ExecuteNonQuery("alter TABLE [C_RaterUser] ALTER COLUMN [CourseID] Memo");
            }
            catch
            {
            }

            // The setting is created only while it still reads as the bracketed placeholder. A
            // value that has already been set is kept when the update runs again.
            if (CAppSettings.ConfigGet("Page.SiteCopyright") == "[ Page.SiteCopyright ]")
            {
                CAppSettings.ConfigCreate("Page.SiteCopyright", "现代教育技术中心");
            }
        }

        /// <summary>
        /// 学校版文件更新 
        /// </summary>
        public void SchoolFile()
        {
            // An empty directory makes every path in File relative to the site root, and the
            // school database is taken from DataLink.
            File("", CAppSettings.DataLink, "school");
        }
        #endregion

        #region 课程版

        /// <summary>
        /// 课程版更新课程列表
        /// </summary>
        public void CourseAll()
        {
            //课程判断
            DataView dv_c = DBHelperShortcut.Select("C_Course","IsLannovex=0").Tables[0].DefaultView;
            if (dv_c.Count > 0)
            {
                for (int i = 0; i < dv_c.Count; i++)
                {
                    Response.Write("<br />");
                    Response.Write(string.Format("课程名:{0},目录名:{1},数据库名:{2} --- <a href='update.aspx?action=coursefileone&name={1}&database={2}' target='_blank'>点击更新{0}</a>", dv_c[i]["Name"].ToString(), dv_c[i]["DirName"].ToString(), dv_c[i]["DataBase"].ToString()));
                    Response.Write("<br />");
                } 
            }
        }

        /// <summary>
        /// 课程版文件更新
        /// </summary>
        public void CourseFile()
        {
            // ret gets a comma after every name, so two courses A and B give [{"count":"2",
            // "name":"A,B,"}]. The default template under course\default is refreshed before the
            // courses from C_Course.
            string ret = string.Empty;

            // 首页
            File("course\\default\\", "course\\default\\Files\\Database\\jingpin.config", "course");

            DataView dv_c = DBHelperShortcut.Select("C_Course", "IsLannovex=0").Tables[0].DefaultView;
            if (dv_c.Count > 0)
            {
                for (int i = 0; i < dv_c.Count; i++)
                {
                    ret+=dv_c[i]["Name"].ToString()+",";
                    string directory = "course\\" + dv_c[i]["DirName"].ToString() + "\\";
                    string database = "course\\" + dv_c[i]["DirName"].ToString() + "\\Files\\Database\\" + dv_c[i]["DataBase"].ToString() + ".mdb";
                    File(directory, database, "course");
                }
            }

            Response.Write("[{\"count\":\"" + dv_c.Count.ToString() + "\", \"name\":\"" + ret + "\"}]");
            Response.End();
        }

        /// <summary>
        /// 课程版单独更新
        /// </summary>
        public void CourseFileOne(string name, string database)
        {
            // name is checked before it is joined into any path. database is cut to its file name
            // and gets .mdb when it has no dot, so math_x becomes math_x.mdb.
            if (!CRegExp.IsLetter(name)) new Terminator().Throw(Language.Get("C_CourseDirName", "Note"));
            database = CFile.FileName(database);
            //扩展
            if (!database.Contains("."))
            {
                database = string.Format("{0}.mdb", database);
            }

            File("course\\" + name + "\\", "course\\" + name + "\\Files\\Database\\" + database, "course");
            Response.Write("[{\"count\":\"1\", \"name\":\"" + name + "\"}]");
            Response.End();
        }

        #endregion

        /// <summary>
        /// 更新文件
        /// </summary>
        /// <param name="directory">目录</param>
        /// <param name="database">数据库</param>
        /// <param name="dirname">保存的文件目录</param>
        public void File(string directory, string database, string dirname)
        {
            // Logo, database and config are copied to the directory root first, because the Files
            // folder that holds them is deleted below.
            CFile.FileCopy(directory + "Files\\Templates\\logo.png", directory + "logo.png");
            CFile.FileCopy(database, directory + CFile.FileName(database));
            CFile.FileCopy(directory + "Files\\Appsettings\\config.config", directory + "config.config");

            CFile.DirectoryDeleteAll(directory + "admin");
            CFile.DirectoryDeleteAll(directory + "NeatUpload");

            if (CFile.FileExists(directory + "bin\\Brettle.Web.NeatUpload.dll"))
            {
                CFile.FileDelete(directory + "bin\\Brettle.Web.NeatUpload.dll");
            }

            CFile.DirectoryDeleteAll(directory + "System");
            CFile.DirectoryDeleteAll(directory + "Files");

            // The update tree for dirname is laid over the cleared directory. The saved files are
            // copied back only after this, so the template copies do not replace them.
            CFile.DirectoryCopy("update\\" + dirname, directory);

            CFile.FileCreate(database);
            CFile.FileCopy(directory + "logo.png", directory + "Files\\Templates\\logo.png");
            CFile.FileCopy(directory + "config.config", directory + "Files\\Appsettings\\config.config");
            CFile.FileCopy(directory + CFile.FileName(database), database);

            // The temporary root copies are removed once they are back in place.
            CFile.FileDelete(directory + "logo.png");
            CFile.FileDelete(directory + "config.config");
            CFile.FileDelete(directory + CFile.FileName(database));
        }
    }
}
