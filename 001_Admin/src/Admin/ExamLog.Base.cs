using System.Web;
using System.Data.OleDb;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalmetec.Framework.UI.Admin;


namespace Zalmetec.Gongxiang.UI.Admin
{
	public partial class ExamLog : Manage
	{
	}
}
