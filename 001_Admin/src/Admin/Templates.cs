namespace Zalmetec.Gongxiang.UI.Admin
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.Utils;
	/// <summary>
	///		Templates 的摘要说明。
	/// </summary>
	public partial class Templates : Zalmetec.Framework.UI.Admin.Templates
	{
		public Templates()
		{
		}
		/// <summary>
		/// Triggers the one-time native runtime load before this type is used.
		/// </summary>
		static Templates()
		{
			ZalmetecCode.Startup();
		}
	}
}
