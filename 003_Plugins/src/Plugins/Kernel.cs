/*
 * Helper methods for plugin pages covering login state, logging, user names and upload paths.
 * Login state is the "Login" session entry: IsLogin tests whether it is present, Loginout removes
 * it, and LoginKey reads a value from it as a Hashtable. Both InsertLog overloads hand off to
 * Framework.UI.Admin.Kernel.InsertLog; the shorter one passes empty content.
 */
using System.Collections;
using Zalmetec.Framework.Template;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;

namespace Zalmetec.Jingpin.UI.Plugins
{
    /// <summary>
    /// 引擎
    /// </summary>
    public class Kernel : Origin
    {
        /// <summary>
        /// 是否登录
        /// </summary>
        public bool IsLogin
        {
            // True whenever any non-null "Login" object is in session.
            get { return (CSession.Get("Login") == null) ? false : true; }
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void Loginout()
        {
            CSession.Remove("Login");
        }

        /// <summary>
        /// 获取登录的密钥
        /// </summary>
        /// <param name="name">密钥名称</param>
        public static string LoginKey(string name)
        {
            // Returns an empty string when nobody is logged in. Otherwise name must be a key
            // present in the stored Hashtable.
            if (CSession.Get("Login") == null) { return string.Empty; }
            return ((Hashtable)CSession.Get("Login"))[name].ToString();
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        public static void InsertLog(string type, string table, string content)
        {
            Framework.UI.Admin.Kernel.InsertLog(type, table, content);
        }

        public static void InsertLog(string type, string table)
        {
            InsertLog(type, table, string.Empty);
        }

        public string UserName(string id)
        {
            // "0", non-numeric ids and ids with no c_user row all return "Guest".
            if (id == "0") return "Guest";
            int userId;
            if (!int.TryParse(id, out userId)) return "Guest";
            // id is parsed to an int first, so only the number's digits are placed in the
            // condition, for example "id=12".
            if (!DBHelperShortcut.Exists("c_user", "id=" + userId)) return "Guest";
            return DBHelperShortcut.Row("c_user", "name", "id=" + userId);
        }

        /// <summary>
        /// 是否是本网站 upload 目录下的文件：只删除上传的文件
        /// </summary>
        public bool IsUpload(string path)
        {
            // GetFullPath resolves ".." segments before the prefix test. For example,
            // "upload/../web.config" resolves outside the upload folder and returns false. The
            // comparison ignores case.
            return System.IO.Path.GetFullPath(Server.MapPath(path)).StartsWith(Server.MapPath(CAppSettings.SitePath + "upload/"), System.StringComparison.OrdinalIgnoreCase);
        }

    }
}
