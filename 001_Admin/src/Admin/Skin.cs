using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
namespace Zalmetec.Gongxiang.UI.Admin
{
	public class Skin : Zalmetec.Framework.UI.Admin.Kernel
	{
		protected System.Web.UI.WebControls.PlaceHolder placeholderdefault;
		protected System.Web.UI.WebControls.PlaceHolder placeholderfixed;
		/// <summary>
		/// The native runtime must be loaded before any member of Skin runs.
		/// </summary>
		static Skin()
		{
			ZalmetecCode.Startup();
		}
	}
}
