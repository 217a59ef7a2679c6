using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalmetec;
namespace Zalmetec.Gongxiang.UI.Admin
{
	/// <summary>
	/// Login 的摘要说明。
	/// </summary>
	public class Login : Zalmetec.Framework.UI.Admin.Login
	{
		public Login()
		{
			
        }
		/// <summary>
		/// Loads the native runtime before this login page type is first touched.
		/// </summary>
		static Login()
		{
			ZalmetecCode.Startup();
		}
	}
}
