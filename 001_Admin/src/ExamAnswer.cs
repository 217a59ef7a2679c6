using System.Web;
using System.Web.SessionState;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI
{
	public class ExamAnswer : IHttpHandler, IRequiresSessionState
	{
		bool IHttpHandler.IsReusable
		{
			get
			{
				return true;
			}
		}
		static ExamAnswer()
		{
			ZalmetecCode.Startup();
		}
	}
}
