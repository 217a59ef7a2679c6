/*
 * Manages C_Task records, and the action query value chooses what the first load shows: the full
 * list, one user's list, a single record, the insert form, the edit form or a delete. Insert_Click
 * and Update_Click handle the postbacks. Both map form controls to columns by cutting the control
 * ID through its first underscore, and GetEditDataBind fills the edit form the same way in
 * reverse. Task classes offered on insert are limited to the logged-in user's UserClass. Deleting
 * and updating require IsAdmin.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Plugins
{
	public class Task : Kernel
	{
		protected Panel PanelUpdate;
		protected Panel PanelDefault;
		protected Panel PanelInsert;
		protected Panel PanelShow;
		protected TextBox TB_Validate;
		protected Repeater RepeaterDefault;
		protected Repeater RepeaterShow;
		protected Repeater RepeaterTaskClass;
		protected CPageSql PageDefault;
		protected CDropDownList DDL_ClassID;
		readonly string Table = "C_Task";

        private void Page_Load(object sender, EventArgs e)
        {
			string action = CFetch.Get("action");
			string id     = CText.SqlEncode(CFetch.Get("id"));

            if (!IsPostBack)
            {
                // The referrer is saved only on the first request, so Insert_Click and
                // Update_Click can redirect back to it after their postbacks.
                ViewState["BackUrl"]  = CFetch.Referrer;
				PanelShow.Visible     = false;
				PanelInsert.Visible   = false;
                PanelUpdate.Visible   = false;
                PanelDefault.Visible  = false;
                
				switch (action)
				{
					case "insert":
						{
							PanelInsert.Visible = true;
							// The dropdown is set to list C_TaskClass rows for the user's
							// UserClass by OrderNum. This happens before the Page.DataBind below,
							// so these settings are in place when it binds.
							DDL_ClassID.Name = "C_TaskClass";
							DDL_ClassID.ControlType = "TableName";
							DDL_ClassID.Where = "UserClass = " + LoginKey("UserClass");
							DDL_ClassID.Order = "OrderNum desc";
							TaskClassDataBind();
							break;
						}
					case "delete":
						{
							if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
							// The delete uses the integer-checked id query value. The log entry
							// gets the SqlEncode'd raw id read at the top.
							DBHelperShortcut.Delete(Table, "id=" + CFetch.Get("id", CheckGetEnum.Int));
							InsertLog("Delete", Table, id);
							Terminator.GoOne();
							break;
						}
					case "update":
						{
							PanelUpdate.Visible = true;
							GetEditDataBind();
							break;
						}
					case "user":
						{
							PanelDefault.Visible = true;
							DefaultDataBind();
							break;
						}
					case "show":
						{
							PanelShow.Visible = true;
							ShowDataBind();
							break;
						}
					default:
						{
							PanelDefault.Visible = true;
							DefaultDataBind();
							break;
						}
				}

				// One DataBind after the switch binds the expressions of whichever panel was made
				// visible.
				this.Page.DataBind();
			}
		}

		private void DefaultDataBind()
        {
			PageDefault.Table = Table;
			PageDefault.Order = "InputDate desc";

			if (CFetch.Get("action") == "user")
			{
				// For action "user", the list keeps only records whose userid equals the integer
				// id query value.
				PageDefault.Where = "userid = " + CFetch.Get("id", CheckGetEnum.Int);
			}

			RepeaterDefault.DataSource = PageDefault.DataSource;
            RepeaterDefault.DataBind();
		}

		private void ShowDataBind()
        {
			RepeaterShow.DataSource = DBHelperShortcut.Select(Table, "id=" + CFetch.Get("id", CheckGetEnum.Int));
			RepeaterShow.DataBind();
		}

		private void TaskClassDataBind()
        {
			RepeaterTaskClass.DataSource = DBHelperShortcut.Select("C_TaskClass", "UserClass = " + LoginKey("UserClass"));
			RepeaterTaskClass.DataBind();
		}

		protected void GetEditDataBind()
        {
			int id;
			// A non-numeric ID leaves 0. When no row has that ID, the page redirects to its own
			// path without a query string, which shows the default list.
			int.TryParse(CFetch.Get("ID"), out id);
			if (!DBHelperShortcut.Exists(Table, "ID=" + id)) Response.Redirect(Request.Path);

			DataView dataSource = new DBHelper().ExecuteDataSet("select * from " + Table + " where ID=" + id).Tables[0].DefaultView;

			foreach (Control control in PanelUpdate.Controls)
			{
				if (control is IWebControls)
				{
					(control as IWebControls).ControlValue = dataSource[0][control.ID.Remove(0, control.ID.IndexOf('_') + 1)].ToString();
				}
			}
		}

		protected void Insert_Click(object sender, EventArgs e)
		{
			// The code check runs only when PanelDefault contains TB_Validate. A missing session
			// code or a mismatch raises the ValidateError alert.
			if (PanelDefault.FindControl("TB_Validate") != null)
            {
                if (CSession.Get("Validate") == null || TB_Validate.Text != CSession.Get("Validate").ToString())
                {
                    new Terminator().Alert(Language.Get("ValidateError"));
                }
            }

            Insert();
			// Clearing the session code after insert means the same code cannot pass a later
			// check, since Get then returns null.
			CSession.Set("Validate", null);
			InsertLog("Insert", Table);
			Response.Redirect(ViewState["BackUrl"].ToString());
		}

		protected void Update_Click(object sender, EventArgs e)
		{
			if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
			Hashtable ht = new Hashtable();

			foreach (Control control in PanelUpdate.Controls)
			{
				if (control is IWebControls)
				{
					ht.Add(control.ID.Remove(0, control.ID.IndexOf('_') + 1), (control as IWebControls).ControlValue);
				}
			}
			// Only ReInputDate is stamped, so the original InputDate stays as it was.
			ht.Add("ReInputDate", CFetch.UserDate);

			DBHelperShortcut.Update(Table, ht, "id=" + CFetch.Get("id", CheckGetEnum.Int));
			InsertLog("Update", Table);
			Response.Redirect(ViewState["BackUrl"].ToString());
		}

		private void Insert()
		{
			// "0" is the dropdown value when no class is chosen, which raises ParentError before
			// any row is built.
			if (DDL_ClassID.ControlValue == "0")
			{
				new Terminator().Throw(Language.Get("ParentError"));
			}

			Hashtable ht = new Hashtable();

			foreach (Control control in PanelInsert.Controls)
			{
				if (control is IWebControls)
				{
					ht.Add(control.ID.Remove(0, control.ID.IndexOf('_') + 1), (control as IWebControls).ControlValue);
				}
			}
			ht.Add("UserID", LoginKey("UserID"));
			ht.Add("InputIP", CFetch.UserIp);
			ht.Add("InputDate", CFetch.UserDate);
			
			DBHelperShortcut.Insert(Table, ht);
		}

        public bool IsAdmin
        {
            // True only when logged in and the Group login value contains ",C_Task," with commas
            // on both sides.
            get { return (CSession.Get("Login") == null || !LoginKey("Group").Contains("," + Table + ",")) ? false : true; }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
			InsertLog("Loginout", Table);

            Loginout();
            Response.Redirect("default.aspx");
        }
	}
}
