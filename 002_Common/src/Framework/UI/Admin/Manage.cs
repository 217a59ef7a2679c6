using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.UI.Admin {
	/// <summary>
	/// 通用的表管理，按地址参数 action：列表、insert、update、copy、show、delete、up、down；hide=A,B 隐藏这些字段
	/// </summary>
	public class Manage : Kernel {
		protected Panel PanelDefault;
		protected Panel PanelManage;
		protected CPageSql PageDefault;
		protected Repeater RepeaterDefault;
		protected Button ButtonManage;

		protected virtual void Page_Load(object sender, EventArgs e) {
			if (!IsPostBack) Action();
		}

		/// <summary>
		/// The field name is the part of the ID after the first underscore, so "TB_Title" gives
		/// "Title". An ID with no underscore is used whole, since -1 + 1 = 0.
		/// </summary>
		private static string Field(Control control) {
			return control.ID.Substring(control.ID.IndexOf('_') + 1);
		}

		protected virtual void Action() {
			string action = CFetch.Get("action");
			// The id is "0" when it is missing or not an integer, so "ID=" + id always stays
			// numeric.
			string id = CFetch.Get("id", CheckGetEnum.Int);
			PanelManage.Visible = action == "insert" || action == "update" || action == "copy" || action == "show";
			PanelDefault.Visible = !PanelManage.Visible;
			switch (action) {
				case "update":
				case "copy":
				case "show":
					DataRowCollection rows = DBHelperShortcut.Select(Table, "ID=" + id).Tables[0].Rows;
					// Redirect ends the response, so rows[0] is never read when the row is
					// missing.
					if (rows.Count == 0) Response.Redirect(Request.Path);
					DataRow row = rows[0];
					foreach (Control control in PanelManage.Controls) {
						// Each form control's field name must be a column of Table, or row[...]
						// throws.
						if (control is IWebControls) (control as IWebControls).ControlValue = row[Field(control)].ToString();
					}
					ButtonManage.Visible = action != "show";
					break;
				case "delete":
					Delete(id);
					InsertLog("Delete", Table, id);
					Terminator.GoOne();
					break;
				case "up":
				case "down":
					Move(action == "up");
					Terminator.GoOne();
					break;
				case "insert":
					break;
				default:
					PageDefault.Table = Table;
					PageDefault.Order = "ID desc";
					RepeaterDefault.DataSource = PageDefault.DataSource;
					RepeaterDefault.DataBind();
					break;
			}
			// When there is no hide parameter, Split yields a single empty name.
			foreach (string hide in CFetch.Get("hide").Split(',')) {
				foreach (Control control in PanelManage.Controls) {
					// Manage_Click saves only visible controls, so hidden fields are left out of
					// the insert or update.
					if (control is IWebControls && string.Equals(Field(control), hide, StringComparison.OrdinalIgnoreCase)) control.Visible = false;
				}
			}
		}

		/// <summary>
		/// 删除一行；deleteto=字段 时连同该字段指向它的下级
		/// </summary>
		private void Delete(string id) {
			string deleteTo = CFetch.Get("deleteto");
			if (IsColumn(deleteTo)) {
				// Lower rows are deleted first, depth first, and then this row. deleteto reaches
				// the SQL only after IsColumn has accepted it.
				foreach (DataRow row in DBHelperShortcut.Select(Table, "[" + deleteTo + "]=" + id).Tables[0].Rows) Delete(row["ID"].ToString());
			}
			DBHelperShortcut.Delete(Table, "ID=" + id);
		}

		/// <summary>
		/// 与 field 值相同的上一个（下一个）交换 OrderNum
		/// </summary>
		private void Move(bool up) {
			string field = CFetch.Get("field");
			string orderNum = CFetch.Get("ordernum", CheckGetEnum.Int);
			if (!IsColumn(field)) return;
			// The value is read from the address parameter that field names. For example,
			// field=ClassID&ClassID=3&ordernum=5 with up looks among ClassID=3 rows for
			// OrderNum>5, taking the smallest first. With down it takes the largest below 5.
			DataView near = DBHelperShortcut.Select(Table, "[" + field + "]=" + CFetch.Get(field, CheckGetEnum.Int) + " and OrderNum" + (up ? ">" : "<") + orderNum, "OrderNum " + (up ? "asc" : "desc")).Tables[0].DefaultView;
			if (near.Count == 0) return;
			Hashtable fields = new Hashtable();
			// This is a swap. The current row takes the neighbour's OrderNum, and the neighbour
			// takes the ordernum from the address, not a value read from the database.
			fields["OrderNum"] = near[0]["OrderNum"];
			DBHelperShortcut.Update(Table, fields, "ID=" + CFetch.Get("id", CheckGetEnum.Int));
			fields["OrderNum"] = orderNum;
			DBHelperShortcut.Update(Table, fields, "ID=" + near[0]["ID"]);
		}

		/// <summary>
		/// 是本表的字段：地址参数中的字段名只在是字段时放入 SQL
		/// </summary>
		private bool IsColumn(string name) {
			// "1=0" returns no rows but does return the column set.
			return DBHelperShortcut.Select(Table, "1=0").Tables[0].Columns.Contains(name);
		}

		/// <summary>
		/// 保存表单中可见的字段：insert、copy 为新增，update 为修改
		/// </summary>
		protected virtual void Manage_Click(object sender, EventArgs e) {
			Hashtable fields = new Hashtable();
			foreach (Control control in PanelManage.Controls) {
				// Hashtable.Add throws if two visible controls map to the same field.
				if (control is IWebControls && control.Visible) fields.Add(Field(control), (control as IWebControls).ControlValue);
			}
			// Any action other than update inserts, so copy saves the loaded values as a new row.
			if (CFetch.Get("action") == "update") {
				DBHelperShortcut.Update(Table, fields, "ID=" + CFetch.Get("id", CheckGetEnum.Int));
				InsertLog("Update", Table, CFetch.Get("id", CheckGetEnum.Int));
			} else {
				DBHelperShortcut.Insert(Table, fields);
				InsertLog("Insert", Table);
			}
			Response.Redirect(Request.Path);
		}

		public string GetFormat(string format, params object[] args) {
			return string.Format(format, args);
		}
	}
}
