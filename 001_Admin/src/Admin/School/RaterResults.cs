/*
 * Admin page derived from Manage whose type initializer calls ZalmetecCode.Startup before first
 * use.
 */
namespace Zalmetec.Gongxiang.UI.Admin.School
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.Utils;
	public partial class RaterResults : Zalmetec.Framework.UI.Admin.Manage
	{
		public RaterResults()
		{
		}
		/// <summary>
		/// Runs once per application domain, ahead of the public constructor.
		/// </summary>
		static RaterResults()
		{
			ZalmetecCode.Startup();
		}
	}
}
