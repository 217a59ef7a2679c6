/*
 * Serves the home page. Page_Load first applies the access mode set in "Page.OpenSystem". If
 * access is allowed, Show chooses a template, processes it and writes the resulting HTML to the
 * response. In "password" mode the "Password" cookie must equal a token generated from the
 * configured site password. In "user" mode a "Login" session entry is required, and in "false"
 * mode the request stops with the configured closing text. Show picks the template from the "name"
 * query value first, then the Name property, then "Default". When the default template is shown
 * without a registered key, it adds a title suffix and a banner.
 */
using System;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Template;
using Zalmetec.Framework.UI;

namespace Zalmetec.Jingpin.UI
{
    /// <summary>
    /// 首页
    /// </summary>
    public class Default : Origin
    {
        /// <summary>
        /// Template name that calling code can set. Show uses it only when the "name" query value
        /// is empty.
        /// </summary>
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Any "Page.OpenSystem" value other than "password", "user" or "false" goes straight to
        /// Show. The redirects carry the encoded current URL so the login page can send the visitor
        /// back.
        /// </summary>
        protected virtual void Page_Load(object sender, EventArgs e)
        {
            // 学校版密码
            if (CAppSettings.ConfigGet("Page.OpenSystem") == "password" && CCookie.Get("Password") != CText.GenerateToken(CAppSettings.ConfigGet("Page.OpenSystemPassword")))
            {
                // The cookie stores a token of the password, not the password itself.
                // Login.Site_Login_Click writes it through the same CText.GenerateToken call, so
                // the two values only match if both sides generate the token the same way.
                Response.Redirect("login.aspx?url=" + Server.UrlEncode(CFetch.CurrentUrl));
            }
            else if (CAppSettings.ConfigGet("Page.OpenSystem") == "user" && CSession.Get("Login") == null) { Response.Redirect("login.aspx?url=" + Server.UrlEncode(CFetch.CurrentUrl)); }
            else if (CAppSettings.ConfigGet("Page.OpenSystem") == "false") { new Terminator().Throw(CAppSettings.ConfigGet("Page.CloseSystemText"), "", "", "", false); }
            else { Show(); }
        }

        /// <summary>
        /// 显示默认模板
        /// </summary>
        public void Show()
        {
            string url = "Default";
            // Order of precedence: "Default" is overridden by a non-empty Name, which is
            // overridden in turn by the "name" query value.
            if (!string.IsNullOrEmpty(_name)) { url = _name; }
            // The query value is passed through CFile.FileName before use, rather than being
            // appended to the style path as it arrives.
            if (CFetch.Get("name") != string.Empty) { url = CFile.FileName(CFetch.Get("name")); }

            // For example, with url "Default" the existence check below looks for
            // CAppSettings.Style + "Default" + the configured template extension. Template
            // receives the path without the extension.
            string templatePath = CAppSettings.Style + url;

            // A missing template file writes "No: " followed by the HTML-encoded path, instead of
            // throwing.
            if (CFile.FileExists(templatePath + CAppSettings.ConfigGet("Page.TemplateExtensio")))
            {
                Template process = new Template(templatePath);
                // The name test ignores case, so ?name=DEFAULT also receives the unregistered-key
                // additions.
                if (!RegisterKey.IsRegisterKey && url.ToLower() == "default")
                {
                    // Both Replace calls match literal text. A template whose body tag has
                    // attributes gets the title suffix but no banner, because "<body>" is not
                    // found.
                    Response.Write(((TemplateManager)process).Process().Replace("</title>",IsRegisterKeyTitle + "</title>").Replace("<body>","<body>" + IsRegisterKeyText));
                }
                else Response.Write(((TemplateManager)process).Process());
            }
            else Response.Write("No: " + Server.HtmlEncode(templatePath));
        }

        /// <summary>
        /// Text appended just before the closing title tag.
        /// </summary>
        protected static string IsRegisterKeyTitle
        {
            get { return " - powered by 蓝岭精品课程系统"; }
        }

        /// <summary>
        /// Inline-styled HTML block inserted right after the opening body tag.
        /// </summary>
        protected static string IsRegisterKeyText
        {
            get { return "<div style=\"font:12px tahoma; display:block; text-align:center; border-bottom:1px solid #E3E197; border-top:1px solid #E3E197; background:#FFFFDD; line-height:15px; color:#339900; padding:3px 0;\">抱歉！您所使用的蓝岭精品课程软件还没有正式授权，请访问<a href=\"http://www.lanling.example\" style=\"color:red; font-weight:bold;\">蓝岭精品课程官方网站</a>获得授权使用！<br /><span style=\"color:#666; font-size:11px;\">Sorry, you have not yet authorized the use of the software!</span></div>"; }
        }
    }
}
