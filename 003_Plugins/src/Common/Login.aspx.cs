/*
 * Passes the posted user name and password to the admin Login's GetLogin. It then redirects to the
 * url query value, decoded and run through CFetch.LocalUrl with the current path as the second
 * argument.
 */
using System;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Common
{
	public class Login : Origin
	{
		protected TextBox TB_UserName;
		protected TextBox TB_Password;

		protected void Login_Click(object sender, EventArgs e)
		{
			string username = Request.Form["TB_UserName"];
			string password = Request.Form["TB_Password"];

			new Admin.Login().GetLogin(username, password);

			Response.Redirect(CFetch.LocalUrl(Server.UrlDecode(Request["url"]), Request.Path));
		}
	}
}
