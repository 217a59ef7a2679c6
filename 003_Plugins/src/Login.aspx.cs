/*
 * Login page for the two gates that Default checks: the shared site password and the user account.
 * Page_Load hides whichever panel the current "Page.OpenSystem" mode does not need. In any other
 * mode both panels stay visible. Site_Login_Click compares the typed password with the configured
 * one and stores its token in the "Password" cookie. User_Login_Click passes the credentials to
 * Admin.Login.GetLogin and then redirects to the "url" query value.
 */
using System;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Data;
using Zalmetec.Jingpin.UI.Admin;
using Zalmetec.Framework.UI;
using System.Data.Common;

namespace Zalmetec.Jingpin.UI
{
    public class Login : Origin
    {
        protected Panel PanelPassword;
        protected Panel PanelUser;
        protected TextBox TB_SitePassword;
        protected TextBox TB_UserName;
        protected TextBox TB_Password;
        protected CheckBox CB_Cookies;

        protected void Page_Load(object sender, EventArgs e)
        {
            // 系统判断
            if (CAppSettings.ConfigGet("Page.OpenSystem") == "password") PanelUser.Visible = false;
            // The two checks are independent, so at most one panel is hidden on each request.
            if (CAppSettings.ConfigGet("Page.OpenSystem") == "user") PanelPassword.Visible = false;
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        protected void User_Login_Click(object sender, EventArgs e)
        {
            // Reads the raw posted fields instead of the TextBox controls, so these values are not
            // trimmed.
            string name = Request.Form["TB_UserName"];
            string Pass = Request.Form["TB_Password"];
            string url = CFetch.Get("url");

            Admin.Login login = new Admin.Login();
            // No result of GetLogin is checked here. Whenever the call returns, the redirect below
            // runs.
            login.GetLogin(name, Pass);

            // An empty "url" sends the visitor to default.aspx. Otherwise the value is URL-decoded
            // and passed to CFetch.LocalUrl, with "default.aspx" as the second argument.
            if (string.IsNullOrEmpty(url)) { Response.Redirect("default.aspx"); }
            else { Response.Redirect(CFetch.LocalUrl(Server.UrlDecode(url), "default.aspx")); }
        }

        /// <summary>
        /// 登录
        /// </summary>
        protected void Site_Login_Click(object sender, EventArgs e)
        {
            // Only the input is trimmed, and the comparison is exact and case-sensitive against
            // the configured value.
            if (TB_SitePassword.Text.Trim() == CAppSettings.ConfigGet("Page.OpenSystemPassword"))
            {
                if (CB_Cookies.Checked)
                {
                    // With the checkbox ticked, the cookie is set with the extra argument 30.
                    // Without it, the two-argument overload is used. In both cases the value is
                    // the token, matching what Default checks.
                    CCookie.Set("Password", 30, CText.GenerateToken(TB_SitePassword.Text.Trim()));
                }
                else
                {
                    CCookie.Set("Password", CText.GenerateToken(TB_SitePassword.Text.Trim()));
                }

                // On success, returns to the decoded "url" query value through CFetch.LocalUrl,
                // with the current Request.Path as the second argument. A wrong password ends the
                // request through Terminator with the "UserError" text.
                Response.Redirect(CFetch.LocalUrl(Server.UrlDecode(CFetch.Get("url")), Request.Path));
            }
            else new Terminator().Throw(Language.Get("UserError"));
        }
    }
}
