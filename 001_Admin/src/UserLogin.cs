using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using Zalmetec.Files;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.SQL;
namespace Zalmetec.Gongxiang.UI
{
	public class UserLogin : IHttpHandler, IRequiresSessionState
	{
		public string table;
		static UserLogin()
		{
			ZalmetecCode.Startup();
		}
	}
}
