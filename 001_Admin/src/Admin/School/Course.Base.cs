using Zalmetec.Framework.UI.Admin;
using System.Web.UI.WebControls;

namespace Zalmetec.Gongxiang.UI.Admin.School
{
	public partial class Course : Manage
	{
	}
}
