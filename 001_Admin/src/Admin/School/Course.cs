using Zalmetec.Dso;
using Zalmetec.PageControl;
using Zalmetec.Framework.UI.Admin;
using System.Web.UI.WebControls;

namespace Zalmetec.Gongxiang.UI.Admin.School
{
	public class Course : Manage
	{
        static Course() { ZalmetecCode.Startup(); }
	}
}
