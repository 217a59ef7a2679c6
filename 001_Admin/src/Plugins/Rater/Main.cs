using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI.Plugins.Rater
{
	public class Main : Origin
	{
		protected System.Web.UI.WebControls.Repeater RepeaterShowCourse;
		/// <summary>
		/// Loads the native runtime before this page type is first used.
		/// </summary>
		static Main()
		{
			ZalmetecCode.Startup();
		}
	}
}
