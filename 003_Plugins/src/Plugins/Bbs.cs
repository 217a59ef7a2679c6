/*
 * Runs a simple forum on C_Bbs, grouped into categories from C_BbsClass through ClassID. Topics
 * have ParentId 0, and replies carry their topic's id as ParentId. Page_Load picks one panel from
 * the action query value: categories by default, a category's topics, a topic with its replies, a
 * title search, or an admin delete. Insert_Click and Re_Click check an optional captcha, add a row
 * built from their placeholder's form controls, log the action and redirect. IsAdmin decides who
 * may delete.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Zalmetec.Framework;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Jingpin.UI.Plugins;

namespace Zalmetec.Jingpin.UI.Plugins
{
    public class Bbs : Kernel
    {
        protected Panel PanelClass;
        protected Panel PanelShow;
        protected Panel PanelDefault;
        protected Panel PanelSearch;
        protected PlaceHolder PlaceHolderInsert;
        protected PlaceHolder PlaceHolderRe;
        protected Repeater RepeaterDefault;
        protected Repeater RepeaterList;
        protected Repeater RepeaterShow;
        protected Repeater RepeaterReShow;
		protected Repeater RepeaterSearch;

        protected CPageSql PageShow;
        protected CPageSql PageReShow;
		protected CPageSql PageSearch;

        protected TextBox TB_Validate;

        private string Table = "C_Bbs";

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            // Parsed as an integer once, so it can be appended directly to the delete filters
            // below.
            string id = CFetch.Get("id", CheckGetEnum.Int).ToString();

            if (!IsPostBack)
            {
                ViewState["BackUrl"] = CFetch.Referrer;
                PanelDefault.Visible = false;
                PanelClass.Visible = false;
                PanelShow.Visible = false;
                PanelSearch.Visible = false;

                switch (action)
                {
                    case "class":
                        PanelClass.Visible = true;
                        GetListDataBind();
                        break;
                    case "delete":
                        if (!IsAdmin) new Terminator().Throw(Language.Get("PowerError"));
                        // Replies are removed first through their ParentId, then the row itself.
                        // Deleting a reply's id removes only that reply, since Re never gives a
                        // row a reply's id as its ParentId.
                        DBHelperShortcut.Delete(Table, "ParentId=" + id);
                        DBHelperShortcut.Delete(Table, "ID=" + id);
                        Kernel.InsertLog("Delete", Table, id);

                        Terminator.GoOne();
                        break;
                    case "show":
                        PanelShow.Visible = true;
                        GetShowDataBind();
                        // The topic and its replies are bound separately, and the replies are
                        // paged on their own.
                        GetReShowDataBind();
                        break;
					case "search":
                        PanelSearch.Visible = true;
                        GetSearchDataBind();
                        break;
                    default:
                        PanelDefault.Visible = true;
                        DefaultDataBind();
                        break;
                }
                Page.DataBind();
            }
        }

        #region 默认模块

        /// <summary>
        /// 默认内容绑定
        /// </summary>
        private void DefaultDataBind()
        {
            // Categories, ordered by OrderNum and then newest first.
            RepeaterDefault.DataSource = DBHelperShortcut.Select("C_BbsClass", null, "ordernum desc ,InputDate desc");
            RepeaterDefault.DataBind();
        }

        #endregion

        #region 论坛栏目
        private void GetListDataBind()
        {
            PageShow.Table = Table;
            // Only topics (ParentId=0) in the category given by id, newest first.
            PageShow.Where = "ParentId=0 and ClassID=" + CFetch.Get("id", CheckGetEnum.Int);
            PageShow.Order = "InputDate desc";
            RepeaterList.DataSource = PageShow.DataSource;
            RepeaterList.DataBind();
        }

		private void GetSearchDataBind()
        {
			// The keyword goes through SqlEncode before it is placed in the LIKE pattern, and only
			// topic titles are searched.
			string keyword = CText.SqlEncode(CFetch.Get("keyword"));
            PageSearch.Table = Table;
            PageSearch.Where = "ParentId=0 and title like '%" + keyword + "%'";
            PageSearch.Order = "InputDate desc";
            RepeaterSearch.DataSource = PageSearch.DataSource;
            RepeaterSearch.DataBind();
        }
        #endregion

        /// <summary>
        /// 展示内容绑定
        /// </summary>
        private void GetShowDataBind()
        {
            RepeaterShow.DataSource = DBHelperShortcut.Select(Table, "id=" + CFetch.Get("id", CheckGetEnum.Int));
            RepeaterShow.DataBind();
        }

        /// <summary>
        /// 展示内容绑定
        /// </summary>
        private void GetReShowDataBind()
        {
            PageReShow.Table = Table;
            PageReShow.Where = "ParentId=" + CFetch.Get("id", CheckGetEnum.Int);
            // Ascending, so replies read oldest first, unlike the topic lists.
            PageReShow.Order = "InputDate";
            RepeaterReShow.DataSource = PageReShow.DataSource;
            RepeaterReShow.DataBind();
        }

        /// <summary>
        /// 提交帖子
        /// </summary>
        protected void Insert_Click(object sender, EventArgs e)
        {
            // The check runs only when PanelDefault holds a TB_Validate control. The expected code
            // is kept in the session under Validate, and a missing session value counts as a wrong
            // code.
            if (PanelDefault.FindControl("TB_Validate") != null) //检查是否有验证码框
            {
                if (CSession.Get("Validate") == null || TB_Validate.Text != CSession.Get("Validate").ToString()) //检查验证码是否正确
                {
                    new Terminator().Alert(Language.Get("ValidateError"));
                }
            }
            Insert();
            // Cleared after a post so the same code cannot be submitted again.
            CSession.Set("Validate", null);
            Kernel.InsertLog("Insert", Table);
            Terminator.Go();
        }

        protected void Re_Click(object sender, EventArgs e)
        {
            // Follows the same captcha check as Insert_Click, but adds a reply through Re and logs
            // it as Reply.
            if (PanelDefault.FindControl("TB_Validate") != null) //检查是否有验证码框
            {
                if (CSession.Get("Validate") == null || TB_Validate.Text != CSession.Get("Validate").ToString()) //检查验证码是否正确
                {
                    new Terminator().Alert(Language.Get("ValidateError"));
                }
            }
            Re();
            CSession.Set("Validate", null);
            Kernel.InsertLog("Reply", Table);
            Terminator.Go();
        }

        #region 插入

        /// <summary>
        /// 插入数据
        /// </summary>
        private void Insert()
        {
            Hashtable fields = new Hashtable();

            foreach (Control ctrl in PlaceHolderInsert.Controls)
            {
                if (ctrl is IWebControls)
                {
                    // Column names come from control IDs after the first underscore. Hashtable.Add
                    // throws on a repeated key, so a control mapping to UserID, ClassID, ParentId,
                    // InputIP or InputDate would clash with the fields added below.
                    fields.Add(ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1), (ctrl as IWebControls).ControlValue);
                }
            }

            fields.Add("UserID", Kernel.LoginKey("UserID"));
            // ClassID takes the id query value, the same value the class view filters topics on.
            fields.Add("ClassID", CFetch.Get("id", CheckGetEnum.Int));
            fields.Add("ParentId", 0);
            fields.Add("InputIP", CFetch.UserIp);
            fields.Add("InputDate", CFetch.UserDate);
            DBHelperShortcut.Insert(Table, fields);
        }

        /// <summary>
        /// 回复
        /// </summary>
        private void Re()
        {
            Hashtable fields = new Hashtable();

            foreach (Control ctrl in PlaceHolderRe.Controls)
            {
                if (ctrl is IWebControls)
                {
                    fields.Add(ctrl.ID.Remove(0, ctrl.ID.IndexOf('_') + 1), (ctrl as IWebControls).ControlValue);
                }
            }

            fields.Add("UserID", Kernel.LoginKey("UserID"));
            // A reply's title is "Re:" plus the topic id, so topic 42 gives "Re:42". Its category
            // comes from the separate class query value.
            fields.Add("Title", "Re:" + CFetch.Get("id", CheckGetEnum.Int));
            fields.Add("ClassID", CFetch.Get("class", CheckGetEnum.Int));
            fields.Add("ParentId", CFetch.Get("id", CheckGetEnum.Int));
            fields.Add("InputIP", CFetch.UserIp);
            fields.Add("InputDate", CFetch.UserDate);
            DBHelperShortcut.Insert(Table, fields);
        }
        #endregion

        /// <summary>
        /// 是否是管理员
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                // Group is matched with commas on both sides, so ",C_Bbs,C_News," grants access
                // while ",C_BbsClass," does not. Without a login the result is false.
                return CSession.Get("Login") != null && Kernel.LoginKey("Group").Contains("," + Table + ",");
            }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            Kernel.InsertLog("Loginout", Table);
            Loginout();
            Response.Redirect("default.aspx");
        }
    }
}
