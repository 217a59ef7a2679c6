using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI.Admin
{
	public class UserView : Zalmetec.Framework.UI.Admin.Kernel
	{
		protected System.Web.UI.WebControls.Repeater RepeaterUser;
		protected System.Web.UI.WebControls.Repeater RepeaterLogin;
		protected System.Web.UI.WebControls.Repeater RepeaterTask;
		protected System.Web.UI.WebControls.Repeater RepeaterFaq;
		protected System.Web.UI.WebControls.Repeater RepeaterGuestBook;
		protected System.Web.UI.WebControls.Repeater RepeaterFile;
		protected System.Web.UI.WebControls.Repeater RepeaterExam;
		public UserView()
		{
			
			
		}
		/// <summary>
		/// Every page type repeats this call because any of them may be hit first; Startup skips
		/// repeats once loading has begun.
		/// </summary>
		static UserView()
		{
			ZalmetecCode.Startup();
		}
	}
}
