using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls.FormControl;
namespace Zalmetec.Gongxiang.UI.Plugins.Rater
{
	public class Table : Origin
	{
		protected System.Web.UI.WebControls.Repeater RepeaterShowTable;
		protected System.Web.UI.WebControls.Panel PanelDefault;
		protected Zalmetec.Framework.Controls.FormControl.CTextBox TB_CountNum;
		protected Zalmetec.Framework.Controls.FormControl.CTextBox TB_Table;
		protected Zalmetec.Framework.Controls.FormControl.CTextBox TB_Content; 
		public Table()
		{
		}
		/// <summary>
		/// Runs once per AppDomain before the first instance or static access, so the native
		/// runtime is loaded ahead of any page code.
		/// </summary>
		static Table()
		{
			ZalmetecCode.Startup();
		}
    }
}
