/*
 * Runs a guestbook over C_GuestBook. Page_Load shows either the message list with its post form or
 * an admin reply editor, and lets an admin delete a message when action is delete. Visitors post
 * through Insert_Click, which checks a session captcha when the form has one; Insert then stores
 * each form control plus the IP and date. Admins reply through Update_Click. When the
 * GuestBook.Passed setting is "true", the list shows only replied messages.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Common;

namespace Zalmetec.Jingpin.UI.Plugins
{
    public class GuestBook : Kernel
    {
        protected Panel PanelUpdate;
        protected Panel PanelDefault;
        protected Repeater RepeaterShow;
        protected CPageSql PageShow;
        protected TextBox TB_Validate;
        protected TextBox TB_ReContent;

        private string Table = "C_GuestBook";

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            string id = CText.SqlEncode(CFetch.Get("id", CheckGetEnum.Int));
            if (!IsPostBack)
            {
                ViewState["BackUrl"] = CFetch.Referrer;
                // Only two panels exist here; the delete action leaves both hidden while it runs.
                PanelUpdate.Visible = false;
                PanelDefault.Visible = false;
                switch (action)
                {
                    case "delete":
                        if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
                        DBHelperShortcut.Delete(Table, "id=" + id);
                        Terminator.GoOne();
                        break;
                    case "update":
                        PanelUpdate.Visible = true;
                        TB_ReContent.Text = DBHelperShortcut.Row(Table, "ReContent", "id=" + id);
                        break;
                    default:
                        PanelDefault.Visible = true;
                        GuestBookDataBind();
                        break;
                }
            }
        }

        private void GuestBookDataBind()
        {
            //同是显示和审核通过的留言
            if (CAppSettings.ConfigGet("GuestBook.Passed") == "true")
            {
                // Only the exact setting "true" limits the list to messages with a non-empty
                // ReContent; any other value, including a missing setting, sets no filter here.
                PageShow.Where = "LEN(ReContent)>0";
            }
            PageShow.Table = Table;
            PageShow.Order = "InputDate desc";
            RepeaterShow.DataSource = PageShow.DataSource;
            RepeaterShow.DataBind();
        }

        protected void Insert_Click(object sender, EventArgs e)
        {
            // The captcha applies only when TB_Validate is found under PanelDefault; Insert is
            // called on both branches and does its own navigation, so no redirect follows here.
            if (PanelDefault.FindControl("TB_Validate") != null)
            {
                if (CSession.Get("Validate") == null || (TB_Validate.Text != CSession.Get("Validate").ToString()))
                {
                    new Terminator().Alert(Language.Get("ValidateError"));
                }
                Insert();
                CSession.Set("Validate", null);
            }
            else
            {
                Insert();
            }
        }

        protected void Update_Click(object sender, EventArgs e)
        {
            if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
            Hashtable HT = new Hashtable();
            // Unlike the answer handler in Faq, no replier user ID is stored, only the reply text
            // and its date.
            HT.Add("ReContent", TB_ReContent.Text);
            HT.Add("ReInputDate", CFetch.UserDate);
            DBHelperShortcut.Update(Table, HT, "id=" + CFetch.Get("id", CheckGetEnum.Int));
            Response.Redirect(ViewState["BackUrl"].ToString());
        }

        public bool IsAdmin
        {
            get
            {
                // Uses the same comma-wrapped group test as the other plugins, keyed to
                // C_GuestBook.
                return CSession.Get("Login") != null && LoginKey("Group").Contains("," + Table + ",");
            }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            InsertLog("Loginout", Table);
            Loginout();
            Terminator.Go();
        }

        private void Insert()
        {
            Hashtable HT = new Hashtable();
            // Form fields are read from PanelDefault, the panel that also holds the message list;
            // each IWebControls control's ID after the first underscore names its column.
            foreach (Control val in PanelDefault.Controls)
            {
                if (val is IWebControls)
                {
                    HT.Add(val.ID.Remove(0, val.ID.IndexOf('_') + 1), (val as IWebControls).ControlValue);
                }
            }
            HT.Add("InputIP", CFetch.UserIp);
            HT.Add("InputDate", CFetch.UserDate);
            DBHelperShortcut.Insert(Table, HT);
            // Navigation happens here after the row is inserted, so Insert_Click does not redirect
            // itself.
            Terminator.Go();
        }
    }
}
