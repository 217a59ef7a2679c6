/*
 * Lists, uploads and deletes records in C_Data, and the action query value picks what the first
 * load shows. An upload comes back as a postback to Insert_Click. That handler turns the form
 * controls in PlaceHolderInsert into columns, adds the user, IP and date, inserts the row, logs it
 * and returns to the referrer saved on the first load. Deleting needs IsAdmin and also removes the
 * file named in the row's content column when IsUpload accepts it.
 */
using System;
using System.Collections;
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
	public class Data : Kernel
	{
		protected Panel PanelDefault;
		protected Panel PanelUpload;
		protected Repeater RepeaterDefault;
		protected PlaceHolder PlaceHolderInsert;
		protected CPageSql PageDefault;
		private string Table = "C_Data";

		protected void Page_Load(object sender, EventArgs e)
		{
			string action = CFetch.Get("action");
			string id     = CText.SqlEncode(CFetch.Get("id"));

			if (!IsPostBack)
			{
				// The referrer is saved only on the first request, so after the postback
				// Insert_Click can return to the page that opened this one.
				ViewState["BackUrl"] = CFetch.Referrer;
				PanelDefault.Visible = false;
				PanelUpload.Visible  = false;

				switch (action)
				{
					case "upload":
						{
							PanelUpload.Visible = true;
							break;
						}
					case "delete":
						{
							if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
							Delete(id);
							Terminator.GoOne();
							break;
						}
					default:
						{
							PanelDefault.Visible = true;
							DefaultDataBind();
							break;
						}
				}

				this.Page.DataBind();
			}
		}

		private void DefaultDataBind()
		{
			PageDefault.Table = Table;
			PageDefault.Order = "InputDate desc, id desc";

			RepeaterDefault.DataSource = PageDefault.DataSource;
			RepeaterDefault.DataBind();
		}

		protected void Insert_Click(object sender, EventArgs e)
		{
			Insert();
			InsertLog("Insert", Table);
			Response.Redirect(ViewState["BackUrl"].ToString());
		}

		private void Insert()
		{
			Hashtable ht = new Hashtable();

			foreach (Control control in PlaceHolderInsert.Controls)
			{
				if (control is IWebControls)
				{
					// The column name is the control ID after its first underscore, so TB_Title
					// becomes Title. An ID with no underscore is kept whole, because IndexOf
					// returns -1 and Remove(0, 0) removes nothing. Hashtable.Add throws on a
					// duplicate key, so no two controls may map to the same column or to UserID,
					// InputIP or InputDate.
					ht.Add(control.ID.Remove(0, control.ID.IndexOf('_') + 1), (control as IWebControls).ControlValue);
				}
			}
			ht.Add("UserID", LoginKey("UserID"));
			ht.Add("InputIP", CFetch.UserIp);
			ht.Add("InputDate", CFetch.UserDate);
			
			DBHelperShortcut.Insert(Table, ht);
		}

		private void Delete(string id)
        {
			int recordID;
			// TryParse leaves recordID at 0 when id is not a number, so the lookup and delete then
			// target id=0.
			int.TryParse(id, out recordID);

            string pictureRow = DBHelperShortcut.Row(Table, "content", "id=" + recordID);

			// The stored relative path is mapped to a disk path and the file is removed before the
			// row, while the path can still be read.
			if (IsUpload(pictureRow)) CFile.FileDelete(Server.MapPath(pictureRow));

			DBHelperShortcut.Delete(Table, "id=" + recordID);
        }

		public bool IsAdmin
		{
			// True only when a login session exists and the Group login value contains ",C_Data,"
			// with commas on both sides. For example, ",C_Data,C_Task," passes, but a group string
			// starting "C_Data," with no leading comma does not.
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
