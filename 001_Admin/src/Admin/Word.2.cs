using System.Web;
using System.Data.OleDb;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalmetec.Dso;
using Zalmetec.PageControl;
using Zalmetec.Dso.XmlData;
using Zalmetec.WebForm;
using Zalmetec;
using Zalmetec.Framework.UI.Admin;

namespace Zalmetec.Gongxiang.UI.Admin
{
	public class Word : Manage
	{
		static Word() { ZalmetecCode.Startup(); }
	}
}
