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
	public class GuestBook : Zalmetec.Framework.UI.Admin.Manage
	{
		static GuestBook()
		{
			ZalmetecCode.Startup();
		}
	}
}
