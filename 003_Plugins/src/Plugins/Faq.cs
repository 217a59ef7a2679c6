/*
 * Runs a question-and-answer board over the C_Faq table. Page_Load uses the action query value to
 * show one entry, the post form, an answer editor or a paged list, or to delete a row. Visitors
 * post through Insert_Click, which checks a session captcha when the form has one and then stores
 * each form control under a column named from its ID. Admins, recognised by IsAdmin, can answer
 * and delete entries. Non-admins see only entries that already have an answer.
 */
using System;
using System.Collections;
using System.Data;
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
    public class Faq : Kernel
    {
        protected Panel PanelUpdate;
        protected Panel PanelDefault;
        protected Panel PanelInsert;
        protected Panel PanelShow;
        protected TextBox TB_Validate;
        protected TextBox TB_ReContent;
        protected Repeater RepeaterDefault;
        protected CPageSql PageShow;

        /// <summary>
        /// Holds the row loaded for the show action so the page markup can bind to its columns.
        /// </summary>
        public DataRowView Dr;

        private string Table = "C_Faq";

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            // id is limited to an integer and SQL-encoded before it goes into the where strings
            // below.
            string id = CText.SqlEncode(CFetch.Get("id", CheckGetEnum.Int));
            if (!IsPostBack)
            {
                ViewState["BackUrl"] = CFetch.Referrer;
                PanelInsert.Visible = false;
                PanelUpdate.Visible = false;
                PanelDefault.Visible = false;
                PanelShow.Visible = false;
                switch (action)
                {
                    case "show":
                        PanelShow.Visible = true;
                        // A missing row redirects, which ends the response, so DefaultView[0]
                        // below is reached only when the row exists.
                        if (!DBHelperShortcut.Exists(Table, "id=" + id)) Response.Redirect(Request.Path);
                        DBHelper dh = new DBHelper();
                        dh.ParameterAdd("@id", id);
                        Dr = dh.ExecuteDataSet("select * from " + Table + " where id=@id").Tables[0].DefaultView[0];
                        dh.ParameterClear();
                        break;
                    case "insert":
                        PanelInsert.Visible = true;
                        break;
                    case "delete":
                        // The permission check comes first, so a non-admin request stops before
                        // the delete runs.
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
                        FaqDataBind();
                        break;
                }
            }
        }

        private void FaqDataBind()
        {
            // Admins get every entry; others get only rows with a non-empty ReContent, that is,
            // answered questions.
            PageShow.Where = IsAdmin ? string.Empty : "len(ReContent) > 0";
            PageShow.Table = Table;
            PageShow.Order = "InputDate desc";
            RepeaterDefault.DataSource = PageShow.DataSource;
            RepeaterDefault.DataBind();
        }

        protected void Insert_Click(object sender, EventArgs e)
        {
            // The captcha is checked only when TB_Validate is found under PanelDefault; a missing
            // session value counts as a wrong answer.
            if (PanelDefault.FindControl("TB_Validate") != null)
            {
                if (CSession.Get("Validate") == null || (TB_Validate.Text != CSession.Get("Validate").ToString()))
                {
                    new Terminator().Alert(Language.Get("ValidateError"));
                }
            }
            Insert();
            // The session code is cleared after the post so one solved captcha cannot be reused
            // for another entry.
            CSession.Set("Validate", null);
            Response.Redirect(ViewState["BackUrl"].ToString());
        }

        protected void Update_Click(object sender, EventArgs e)
        {
            if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
            Hashtable HT = new Hashtable();
            // The answer records who replied and when, alongside the reply text.
            HT.Add("ReUserID", LoginKey("UserID"));
            HT.Add("ReContent", TB_ReContent.Text);
            HT.Add("ReInputDate", CFetch.UserDate);
            DBHelperShortcut.Update(Table, HT, "id=" + CFetch.Get("id", CheckGetEnum.Int));
            Response.Redirect(ViewState["BackUrl"].ToString());
        }

        private void Insert()
        {
            Hashtable HT = new Hashtable();
            // Each IWebControls control in PanelInsert becomes a column named by its ID after the
            // first underscore, so TB_Title maps to Title. An ID with no underscore is used whole,
            // because IndexOf returns -1 and Remove(0, 0) removes nothing. Two controls that map
            // to the same name make Hashtable.Add throw.
            foreach (Control val in PanelInsert.Controls)
            {
                if (val is IWebControls)
                {
                    HT.Add(val.ID.Remove(0, val.ID.IndexOf('_') + 1), (val as IWebControls).ControlValue);
                }
            }
            // IP and date are added after the form loop, so a form control whose name maps to
            // InputIP or InputDate would make these Add calls throw.
            HT.Add("InputIP", CFetch.UserIp);
            HT.Add("InputDate", CFetch.UserDate);
            DBHelperShortcut.Insert(Table, HT);
        }

        public bool IsAdmin
        {
            get
            {
                return CSession.Get("Login") != null && LoginKey("Group").Contains("," + Table + ",");
            }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            InsertLog("Loginout", Table);
            Loginout();
            Terminator.Go();
        }
    }
}
