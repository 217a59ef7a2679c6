using Zalmetec.Framework.UI.Admin;

namespace Zalmetec.Gongxiang.UI.Admin.School
{
	public partial class RaterResults : Manage
	{
	}
}
