/*
 * Lets a signed-in administrator list admin accounts, view one account with its log, and edit
 * their own account. Page_Load shows one of three panels depending on the action query value and
 * binds it. The update panel is filled from, and saved back to, the current login's C_User row.
 * Form controls map to columns by their ID with everything up to and including the first
 * underscore removed, so TB_Email reads and writes Email.
 */
using System;
using System.Collections.Generic;
using Zalmetec.Framework;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using System.Data;
using Zalmetec.Framework.Controls;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Jingpin.UI.Plugins;

namespace Zalmetec.Jingpin.UI.Common
{
    /// <summary>
    /// 管理员类
    /// </summary>
    public class User : Zalmetec.Jingpin.UI.Plugins.Kernel
    {
        protected Panel PanelDefault;
        protected Panel PanelShow;
        protected Panel PanelUpdate;
        protected Repeater RepeaterDefault;
        protected Repeater RepeaterShow;
        protected Repeater RepeaterLog;
        private readonly string Table = "C_User";

        protected CPageSql PageDefault;
        protected CPageSql PageLog;

        private void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            if (IsPostBack == false)
            {
                // Captured only on the first request, since later postbacks would report this page
                // itself as the referrer.
                ViewState["BackUrl"] = CFetch.Referrer;//返回链接
                PanelShow.Visible = false;
                PanelDefault.Visible = false;
                PanelUpdate.Visible = false;

                switch (action)
                {
                    case "show":
                        PanelShow.Visible = true;
                        ShowDataBind();
                        break;
                    case "update":
                        PanelUpdate.Visible = true;
                        GetUpdateDataBind();
                        break;
                    default:
                        PanelDefault.Visible = true;
                        DefaultDataBind();
                        break;
                }
                Page.DataBind();
            }
        }

        #region 数据绑定

        /// <summary>
        /// 默认内容绑定
        /// </summary>
        private void DefaultDataBind()
        {
            PageDefault.Table = Table;
            // Only rows flagged IsAdmin = 1 are listed, newest first.
            PageDefault.Where = "IsAdmin = 1";
            PageDefault.Order = "InputDate desc";
            RepeaterDefault.DataSource = PageDefault.DataSource;
            RepeaterDefault.DataBind();
        }

        /// <summary>
        /// 展示内容绑定
        /// </summary>
        private void ShowDataBind()
        {
            // The id query value, read as an integer, selects both the account and its log rows in
            // C_Log.
            RepeaterShow.DataSource = DBHelperShortcut.Select(Table, "id=" + CFetch.Get("id", CheckGetEnum.Int));
            RepeaterShow.DataBind();

            PageLog.Table = "C_Log";
            PageLog.Where = "userid=" + CFetch.Get("id", CheckGetEnum.Int);
            PageLog.Order = "InputDate desc";
            RepeaterLog.DataSource = PageLog.DataSource;
            RepeaterLog.DataBind();
        }

        #endregion

        /// <summary>
        /// 修改账号
        /// </summary>
        protected void Update_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Only controls implementing IWebControls become fields. An ID without an underscore
            // gives IndexOf -1, so nothing is stripped from it.
            foreach (Control ctrl in PanelUpdate.Controls)
            {
                if (ctrl is IWebControls)
                {
                    if ((ctrl as IWebControls).ControlType == "Password")
                    {
                        // A blank password field removes its key, which leaves that column out of
                        // the update so the stored password stays as it was. A non-empty one is
                        // stored as a GenerateToken value.
                        if ((ctrl as IWebControls).ControlValue == string.Empty)
                        {
                            fields.Remove(ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1));
                        }
                        else
                        {
                            fields.Add(ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1), CText.GenerateToken((ctrl as IWebControls).ControlValue));
                        }
                    }
                    else
                    {
                        // Dictionary.Add throws on a repeated key, so two controls that map to the
                        // same column would make the save fail.
                        fields.Add(ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1), (ctrl as IWebControls).ControlValue);
                    }
                }
            }

            // The row updated is always the logged-in user's, whatever id the query string holds.
            DBHelperShortcut.Update("C_User", fields, "ID = " + Kernel.LoginKey("UserID"));
            Kernel.InsertLog("Update", Table);
            new Terminator().Throw(Language.Get("UserPwdOK"), "user.aspx");
        }

        /// <summary>
        /// 辑修数据绑定
        /// </summary>
        protected void GetUpdateDataBind()
        {
            // Uses the same name mapping as Update_Click and reads dv[0], so the login's row is
            // expected to exist.
            string sql = "select * from C_User where ID = " + Kernel.LoginKey("UserID");
            DataView dv = new DBHelper().ExecuteDataSet(sql).Tables[0].DefaultView;

            foreach (Control ctrl in PanelUpdate.Controls)
            {
                if (ctrl is IWebControls)
                {
                    (ctrl as IWebControls).ControlValue = dv[0][ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1)].ToString();
                }
            }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            // Logged before Loginout, so the entry is written while the session still holds the
            // login.
            Kernel.InsertLog("Loginout", Table);
            Loginout();
            Response.Redirect("user.aspx");
        }
    }
}
