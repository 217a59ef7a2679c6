using System.Web;
using Zalmetec.Dso;
using Zalmetec.ControlForCach;
using Zalmetec.Base;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Control;

namespace Zalmetec.Gongxiang.UI.Admin
{
	public class Templates : Zalmetec.Framework.UI.Admin.Templates
	{
		static Templates() { ZalmetecCode.Startup(); }

	}
}
