using System.Web.UI.WebControls;
using Zalmetec.Gongxiang.DataProvider.Common;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.SQL;
using Zalmetec.Files;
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
		static UserView()
		{
			ZalmetecCode.Startup();
		}
	}
}
