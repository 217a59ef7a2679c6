using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zalmetec.Gongxiang.DataProvider.Common;
using Zalmetec.Framework.UI;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.SQL;
using Zalmetec.Files;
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
		static Table()
		{
			ZalmetecCode.Startup();
		}
    }
}
