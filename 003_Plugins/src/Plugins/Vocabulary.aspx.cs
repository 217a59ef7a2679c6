/*
 * Shows C_Vocabulary entries through a paged SQL control, sorted by title2 and then newest first.
 * A keyword query value narrows the list to rows where it appears anywhere in title1 or title2.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls;

namespace Zalmetec.Jingpin.UI.Plugins
{
	public class Vocabulary : Origin
	{
		protected Repeater RepeaterDefault;
		protected CPageSql PageDefault;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				GetDefaultDataBind();
			}
		}

		private void GetDefaultDataBind()
		{
			string keyword   = CText.SqlEncode(CFetch.Get("keyword"));
			
			PageDefault.Table = "C_Vocabulary";
			// An empty or missing keyword leaves Where unset, so every row is listed.
			if (!string.IsNullOrEmpty(keyword))
			{
				PageDefault.Where = "title1 like '%" + keyword + "%' or title2 like '%" + keyword + "%'";
			}
			PageDefault.Order = "title2, inputdate desc";

			RepeaterDefault.DataSource = PageDefault.DataSource;
			RepeaterDefault.DataBind();
		}
	}
}
