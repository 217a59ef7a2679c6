namespace Zalmetec.Gongxiang.UI.Admin
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.Utils;
	public partial class ExamLog : Zalmetec.Framework.UI.Admin.Manage

    {
		public ExamLog()
		{
		}
		/// <summary>
		/// Ensures the native runtime is loaded before this page type is used.
		/// </summary>
		static ExamLog()
		{
			ZalmetecCode.Startup();
		}
	}
}
