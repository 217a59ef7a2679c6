using Zalmetec.Dso;
using Zalmetec.PageControl;
using Zalmetec.Framework.UI.Admin;

namespace Zalmetec.Gongxiang.UI.Admin.School
{
	public class RaterResults : Manage
	{
		static RaterResults() { ZalmetecCode.Startup(); }
	}
}
