using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
namespace Zalmetec.Gongxiang.UI.Admin
{
	public class RegisterKey : Zalmetec.Framework.UI.Admin.Kernel
	{
		protected System.Web.UI.WebControls.Button ButtonManage;
		protected System.Web.UI.WebControls.Image IM_IsRegisterKey;
		protected System.Web.UI.WebControls.Literal LB_WebSiteCode;
		protected System.Web.UI.WebControls.TextBox Page_Deadline;
		protected System.Web.UI.WebControls.TextBox Page_RegisterKey;
		protected System.Web.UI.WebControls.TextBox Page_SiteCopyright;
		protected System.Web.UI.WebControls.TextBox Page_SiteUrl;
		/// <summary>
		/// Startup runs here first; if it throws, this type can't be initialized and every request
		/// to it fails.
		/// </summary>
		static RegisterKey()
		{
			ZalmetecCode.Startup();
		}
	}
}
