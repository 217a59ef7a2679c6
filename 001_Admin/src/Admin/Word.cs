namespace Zalmetec.Gongxiang.UI.Admin
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.Utils;
	public partial class Word : Zalmetec.Framework.UI.Admin.Manage
	{
		public Word()
		{
		}
		/// <summary>
		/// Loads the native runtime before Word's members are first used.
		/// </summary>
		static Word()
		{
			ZalmetecCode.Startup();
		}
	}
}
