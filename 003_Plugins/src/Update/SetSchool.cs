/*
 * Resets a fresh installation for a new school in one button press. Update_Click writes the
 * register key and the school name into the site and default-course config files and copies the
 * logo and player files into place. It also empties the upload folders and resets the guest
 * counter and banner. Last, it deletes the setup page and the management templates folder. The
 * steps run in order with no checks, so a failure partway through leaves the earlier changes in
 * place.
 */
using System;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;

namespace Zalmetec.Jingpin.UI.Update
{
    public class SetSchool : Origin
    {
        protected TextBox TB_RegisterKey;
        protected TextBox TB_Name;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Update_Click(object sender, EventArgs e)
        {
            string sName = TB_Name.Text;
            string sKey = TB_RegisterKey.Text;

            //更改服务号
            CAppSettings.ConfigSet("Page.RegisterKey", sKey.Trim());
            // The key is written twice, once with no config path given and once to the default
            // course's config.config.
            CAppSettings.ConfigSet("Page.RegisterKey", sKey.Trim(), "Course\\default\\Files\\Appsettings\\config.config");

            //更新logo
            CFile.FileCopy("logo.png", "Files\\Templates\\logo.png");
            // The same logo.png is copied to both the site and default-course template folders.
            CFile.FileCopy("logo.png", "Course\\Default\\Files\\Templates\\logo.png");

            //更改应用程序名称
            CAppSettings.ConfigSet("Page.SiteName", sName.Trim() + "精品课程建设网站");

            //更改课程网站名
            CAppSettings.ConfigSet("Page.SiteCopyright", sName.Trim(), "Course\\default\\Files\\Appsettings\\config.config");
            
            //清理上传目录
            CFile.FileDeleteDirectoryFile("Upload\\file");
            // Each call empties one upload folder of the site or of the default course.
            CFile.FileDeleteDirectoryFile("Upload\\flash");
            CFile.FileDeleteDirectoryFile("Upload\\image");
            CFile.FileDeleteDirectoryFile("Upload\\media");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\banner");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\bbsclass");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\exam");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\file");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\flash");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\image");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\intro");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\media");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\news");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\photo");
            CFile.FileDeleteDirectoryFile("Course\\Default\\Upload\\task");
            // flvplayer.swf is copied back only after the flash folders are emptied; doing it
            // before the clearing would delete the fresh copy.
            CFile.FileCopy("flvplayer.swf", "Upload\\flash\\flvplayer.swf");
            CFile.FileCopy("flvplayer.swf", "Course\\Default\\Upload\\flash\\flvplayer.swf");

            //复位留言访问量
            CAppSettings.ConfigSet("Page.GuestCount", "0", "Course\\default\\Files\\Appsettings\\config.config");

            //清除主页的幻灯片
            CAppSettings.ConfigSet("Page.TemplateBanner", "", "Course\\default\\Files\\Appsettings\\config.config");

            //删除初始化文件
            CFile.FileDelete("Course\\Default\\Update.aspx");
            // The management templates folder is removed last, after all config and file steps.
            CFile.DirectoryDeleteAll("Files\\Templates\\Manage");
        }
    }
}
