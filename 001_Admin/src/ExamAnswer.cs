using System.Web;
using System.Web.SessionState;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI
{
	public class ExamAnswer : IHttpHandler, IRequiresSessionState
	{
		/// <summary>
		/// True lets one instance serve many requests, which works because this handler keeps no
		/// fields.
		/// </summary>
		bool IHttpHandler.IsReusable
		{
			get
			{
				return true;
			}
		}
		public void ProcessRequest(HttpContext context)
		{
			context.Response.Write(Zalmetec.Framework.Data.DBHelperShortcut.Row("C_Exam", "Answer", "id=" + CFetch.Get("id", CheckGetEnum.Int)));
		}
		static ExamAnswer()
		{
			ZalmetecCode.Startup();
		}
	}
}
