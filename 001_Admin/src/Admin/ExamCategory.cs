using System;
using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI.Admin
{
	public class ExamCategory : Zalmetec.Framework.UI.Admin.Kernel
	{
		protected System.Web.UI.WebControls.Repeater RepeaterHome;
		protected System.Web.UI.WebControls.Button ButtonManage;
		protected string table;
        private void Page_Load(object sender, System.EventArgs e)
        {

        }
		/// <summary>
		/// Runs once per AppDomain, before first use of this page, so the native runtime loads
		/// first.
		/// </summary>
		static ExamCategory()
		{
			ZalmetecCode.Startup();
		}
	}
}
