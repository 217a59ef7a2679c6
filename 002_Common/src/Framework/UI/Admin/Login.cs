using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.UI.Admin {
	/// <summary>
	/// 管理员登录
	/// </summary>
	public class Login : Origin {
		protected TextBox TB_UserName;
		protected TextBox TB_Password;

		protected void Login_Click(object sender, EventArgs e) {
			GetLogin(TB_UserName.Text.Trim(), TB_Password.Text);
			Response.Redirect(CFetch.LocalUrl(CFetch.Get("url"), CAppSettings.SitePath));
		}

		public virtual void GetLogin(string Name, string Password) {
			// Stored passwords must be tokens from CText.GenerateToken, because the typed password
			// is turned into a token before it is compared.
			DataView user = DBHelperShortcut.SelectSql("select * from C_User where UserName = {0} and Password = {1}", Name, CText.GenerateToken(Password)).Tables[0].DefaultView;
			if (user.Count == 0) {
				new Terminator().Throw(Language.Get("UserError"));
				return;
			}
			Hashtable identity = new Hashtable();
			identity.Add("UserID", user[0]["ID"].ToString());
			identity.Add("Name", user[0]["Name"].ToString());
			identity.Add("UserName", Name);
			// UserGroup "0" means no group and gives an empty Group. Otherwise Group holds the
			// group's Content list, which IsAdmin in Bbs searches for ",table,".
			identity.Add("Group", user[0]["UserGroup"].ToString() == "0" ? string.Empty : DBHelperShortcut.Row("C_UserGroup", "Content", "ID=" + Convert.ToInt32(user[0]["UserGroup"])));
			CSession.Set("Login", identity);
		}
	}
}
