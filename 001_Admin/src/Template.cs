using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Win32;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Template;
namespace Zalmetec.Gongxiang.UI
{
	public class Template: TemplateProvider
	{
		/// <summary>
		/// Loads the native runtime before the template provider is used.
		/// </summary>
		static Template()
		{
			ZalmetecCode.Startup();
		}
	}
}
