using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
namespace Zalmetec.Gongxiang.UI.Admin
{
	public class Home : Zalmetec.Framework.UI.Admin.Kernel
	{
		protected System.Web.UI.WebControls.Repeater RepeaterHome;
		protected System.Web.UI.WebControls.Repeater RepeaterSide;
		protected System.Web.UI.WebControls.Button ButtonManage;
		protected string table;
		/// <summary>
		/// Loads the native runtime once, ahead of any use of this page.
		/// </summary>
		static Home()
		{
			ZalmetecCode.Startup();
		}
	}
}
