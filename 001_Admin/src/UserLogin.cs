using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI
{
	public class UserLogin : IHttpHandler, IRequiresSessionState
	{
		public string table;
		public bool IsReusable
		{
			get { return false; }
		}
		public void ProcessRequest(HttpContext context)
		{
			new Zalmetec.Jingpin.UI.Admin.Login().GetLogin(context.Request.Form["TB_UserName"], context.Request.Form["TB_Password"]);
			// Reads the session entry present after GetLogin; if it is absent, the cast yields
			// null and the indexer throws.
			context.Response.Write(((System.Collections.Hashtable)CSession.Get("Login"))["Name"]);
		}
		static UserLogin()
		{
			ZalmetecCode.Startup();
		}
	}
}
