using System.Web;
using Zalmetec.Framework.UI.Admin;

namespace Zalmetec.Gongxiang.UI.Admin
{
	public partial class Templates : Zalmetec.Framework.UI.Admin.Templates
	{

	}
}
