namespace Zalmetec.Gongxiang.UI.Admin
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.SQL;
	using Zalmetec.Framework.Utils;
	using Zalmetec.Gongxiang.DataProvider.Common;
	using Zalmetec.Files;
	/// <summary>
	///		Templates 的摘要说明。
	/// </summary>
	public class Templates : Zalmetec.Framework.UI.Admin.Templates
	{
		public Templates()
		{
		}
		static Templates()
		{
			ZalmetecCode.Startup();
		}
	}
}
