namespace Zalmetec.Gongxiang.UI.Admin.School
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.SQL;
	using Zalmetec.Framework.Utils;
	using Zalmetec.Gongxiang.DataProvider.Common;
	using Zalmetec.Files;
	public class RaterTable : Zalmetec.Framework.UI.Admin.Manage
	{
		public RaterTable()
		{
		}
		static RaterTable()
		{
			ZalmetecCode.Startup();
		}
	}
}
