/*
 * When ControlType is "TableName", fills the list on load with a "--" item valued "0", then one
 * item per row of table Name, showing column Name and valued by column ID. ControlValue reads and
 * writes the selected value.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Data;

namespace Zalmetec.Framework.Controls.FormControl {
	/// <summary>
	/// 下拉框：ControlType 为 "TableName" 时，在页面 Page_Load 之后由表 Name 的 Name/ID 填充，第一项的值为 "0"
	/// </summary>
	public class CDropDownList : DropDownList, IWebControls {
		public string Name { get; set; }
		public string ControlType { get; set; }
		public string Where { get; set; }
		public string Order { get; set; }

		public string ControlValue {
			get { return SelectedValue; }
			set { SelectedValue = value; }
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// A list that already has items is left alone, so a second load does not add the rows
			// twice.
			if (ControlType != "TableName" || Items.Count > 0) return;
			Items.Add(new ListItem("--", "0"));
			foreach (DataRow row in DBHelperShortcut.Select(Name, Where, Order).Tables[0].Rows) {
				Items.Add(new ListItem(row["Name"].ToString(), row["ID"].ToString()));
			}
		}
	}
}
