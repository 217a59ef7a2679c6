namespace Zalmetec.Gongxiang.UI.Plugins.Rater
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zalmetec.Framework.Utils;
	using Zalmetec.Framework.UI;
	using Zalmetec.Framework.Controls.FormControl;
	public class UserPwd : Origin
	{
		public CTextBox TB_PassWord;
		public UserPwd()
		{
		}
		/// <summary>
		/// One-time native runtime load before UserPwd is first used.
		/// </summary>
		static UserPwd()
		{
			ZalmetecCode.Startup();
		}
    }
}
