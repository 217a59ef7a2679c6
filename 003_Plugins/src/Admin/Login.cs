/*
 * Checks an administrator's name and password against C_User, rejects unknown or locked accounts,
 * and stores an identity table in the session under "Login". The row's group id selects the group
 * name and content from c_usergroup, or empty strings for group 0. A login log entry may follow.
 * When the framework reports no registration key, a mail with server and visitor details is sent,
 * limited by a cookie.
 */
using System.Collections;
using System.Web;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;
using System.Data;

namespace Zalmetec.Jingpin.UI.Admin
{
    /// <summary>
    /// 管理员登录授权
    /// </summary>
    public class Login : Zalmetec.Framework.UI.Admin.Login
    {
        /// <summary>
        /// 管理员登录
        /// </summary>
        /// <param name="Name">管理员名称</param>
        /// <param name="Password">管理员密码</param>
        public override void GetLogin(string Name, string Password)
        {
            string sql = "select * from C_User where UserName = {0} and Password = {1}";
            // The password passes through CText.GenerateToken before matching, so the Password
            // column must hold values produced the same way.
            DataView myDataView = DBHelperShortcut.SelectSql(sql, Name, CText.GenerateToken(Password)).Tables[0].DefaultView;
            if (myDataView.Count == 0)
            {
                // The return stops the method from reading row 0 of an empty view if Throw returns
                // normally.
                new Terminator().Throw(Language.Get("UserError"));
                return;
            }
            // A Lock value of "0" is the rejected state; any other text lets the login proceed.
            if (myDataView[0]["Lock"].ToString() == "0")
            {
                new Terminator().Throw(Language.Get("UserLockError"));
                return;
            }

            Hashtable Identity = new Hashtable();
            Identity.Add("UserID", myDataView[0]["ID"].ToString());
            Identity.Add("Name", myDataView[0]["Name"].ToString());
            Identity.Add("UserName", Name);
            Identity.Add("UserClass", myDataView[0]["UserClass"].ToString());
            Identity.Add("IsAdmin", myDataView[0]["IsAdmin"].ToString());
            if (myDataView[0]["UserGroup"].ToString() == "0")
            {
                //超级管理员身份
                Identity.Add("GroupName", string.Empty);
                Identity.Add("Group", string.Empty);
            }
            else
            {
                int groupId;
                // A non-numeric UserGroup leaves groupId at 0, so the lookups below use "id=0";
                // since groupId is an int, only digits reach the condition text.
                int.TryParse(myDataView[0]["UserGroup"].ToString(), out groupId);
                Identity.Add("GroupName", DBHelperShortcut.Row("c_usergroup", "name", "id=" + groupId));
                Identity.Add("Group", DBHelperShortcut.Row("c_usergroup", "content", "id=" + groupId));
            }
            CSession.Set("Login", Identity);
            // Logs when the request's IsLog value is "yes" or the account's IsAdmin is anything
            // but "1"; the log target is the table value, or "SystemName" when that is empty.
            if (CFetch.Get("IsLog") == "yes" || myDataView[0]["IsAdmin"].ToString() != "1")
            {
                if (string.IsNullOrEmpty(CFetch.Get("table")))
                {
                    Zalmetec.Framework.UI.Admin.Kernel.InsertLog("Login", "SystemName");
                }
                else
                {
                    Zalmetec.Framework.UI.Admin.Kernel.InsertLog("Login", CFetch.Get("table"));
                }
            }

            //未授权提示
            if (!Zalmetec.Framework.UI.RegisterKey.IsRegisterKey)
            {
                // While the Email cookie is present, later logins send no mail.
                if (CCookie.Get("Email") == null)
                {
                    string toadmin = "licensing@vendor-mail.example";
                    string Title = CFetch.ServerDomain + " - 未授权软件";
                    string Content =
                        "网站地址：" + CFetch.Domain +
                        "<br />当前地址：" + CFetch.CurrentUrl +
                        "<br />虚拟目录：" + CAppSettings.SitePath +
                        "<br />网站名称：" + CAppSettings.SiteName +
                        "<br />系统版本：" + Language.Get("SystemName") +
                        "<br />网站ＩＰ：" + CFetch.ServerIP +
                        "<br />网站路径：" + CFetch.MapPath(".") +
                        "<br /><br />操作系统：" + CFetch.UserWindows +
                        "<br />浏览器名：" + CFetch.UserBrowser +
                        "<br />访客ＩＰ：" + CFetch.UserIp;
                    CFetch.SendMail(toadmin, Title, Content);
                    CCookie.Set("Email", 5);
                }
            }
        }
    }
}
