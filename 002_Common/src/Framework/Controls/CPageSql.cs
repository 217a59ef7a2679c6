/*
 * Loads every row of Table, filtered by Where and sorted by Order, and copies out the slice for
 * the page number in the page query parameter. It then renders the total and one link per page.
 * DataSource must be read before Render, because only its getter sets the count that Render uses;
 * otherwise the total shows 0 and no links appear.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.UI;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.Controls {
	/// <summary>
	/// 分页控件：DataSource 为地址参数 page 所指的一页，输出保留其它参数的页码链接
	/// </summary>
	public class CPageSql : Control {
		/// <summary>
		/// Must be positive, because Render divides by it.
		/// </summary>
		private int pageSize = 10;
		private int count;

		public string Table { get; set; }
		public string Where { get; set; }
		public string Order { get; set; }

		public int PageSize {
			get { return pageSize; }
			set { pageSize = value; }
		}

		private int Current {
			get { return Math.Max(1, int.Parse(CFetch.Get("page", CheckGetEnum.Int))); }
		}

		public DataTable DataSource {
			get {
				DataTable all = DBHelperShortcut.Select(Table, Where, Order).Tables[0];
				DataTable page = all.Clone();
				count = all.Rows.Count;
				// With 23 rows, page size 10 and page 3, first is 20 and rows 20 to 22 are copied.
				// A page past the end gives an empty table with the same columns.
				int first = (Current - 1) * pageSize;
				for (int i = first; i < Math.Min(count, first + pageSize); i++) page.ImportRow(all.Rows[i]);
				return page;
			}
		}

		protected override void Render(HtmlTextWriter writer) {
			NameValueCollection query = HttpUtility.ParseQueryString(Context.Request.QueryString.ToString());
			writer.Write("<div class=\"page\">共 {0} 条", count);
			// Rounds up: 23 rows at 10 per page gives (23+9)/10 = 3 pages.
			for (int i = 1; i <= (count + pageSize - 1) / pageSize; i++) {
				query["page"] = i.ToString();
				writer.Write(i == Current ? " <b>{0}</b>" : " <a href=\"?{1}\">{0}</a>", i, HttpUtility.HtmlAttributeEncode(query.ToString()));
			}
			writer.Write("</div>");
		}
	}
}
