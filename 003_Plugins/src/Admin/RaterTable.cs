/*
 * Renders an admin listing of a self-referencing table as nested HTML table rows. Tree loads every
 * row of Table once, sorted by OrderNum and then id, both descending. It hands that single DataSet
 * to Recursion, starting from parent "0". Recursion filters the same in-memory DataSet for each
 * parent and calls itself for every row it emits, so children appear directly after their parent.
 * Action hides the inherited paged list and its repeater before the base action runs.
 */
using System;
using System.Text;
using System.Data;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Admin
{
    /// <summary>
    /// 考评查询
    /// </summary>
    public class RaterTable : Manage
    {
        protected override void Action()
        {
            PageDefault.Visible = false;
            RepeaterDefault.Visible = false;
            base.Action();
        }

        protected override void Manage_Click(object sender, EventArgs e)
        {
            // Adds nothing beyond the base handler.
            base.Manage_Click(sender, e);
        }
        #region 树形列表输出
        /// <summary>
        /// 树形列表
        /// </summary>
        public string Tree()
        {
            // One query serves the whole tree. The descending sort sets the order of siblings,
            // because the DataView in Recursion has a RowFilter but no Sort and so keeps the
            // table's row order.
            return Recursion(DBHelperShortcut.Select(Table, null, "OrderNum desc, id desc"), "0", "");
        }
        /// <summary>
        /// 递归列表
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="firstid">父ID</param>
        /// <param name="firstnull">空格</param>
        public string Recursion(DataSet ds, string firstid, string firstnull)
        {
            // Returns the rows whose ParentId equals firstid, each followed by its own subtree;
            // firstid goes into the filter as a bare number. A parent with no children yields an
            // empty string, and that is what ends the recursion.
            StringBuilder temp = new StringBuilder();
            DataView dv = new DataView();
            dv.Table = ds.Tables[0];
            dv.RowFilter = "ParentId=" + firstid;
            if (dv.Count > 0)
            {
                foreach (DataRowView drv in dv)
                {
                    // This branch is taken only at the top level, where firstid is "0". Top-level
                    // rows get a bold name inside an "open" link plus an extra insert link. Deeper
                    // rows get plain text and no insert link, and the two branches pass different
                    // hide lists to update and copy.
                    if (drv["ParentId"].ToString() == "0")
                    {
                        temp.Append("<tr>");
                        temp.Append("<th>" + drv["id"].ToString() + "</th>");
                        temp.Append("<td><a href=\"#\" class=\"open\">" + firstnull + "<img src=images/ico_rater.gif /><strong>" + drv["name"].ToString() + "</strong></a></td>");
                        temp.Append("<td>" + drv["Num"].ToString() + "</td>");
                        // The up and down links pass OrderNum, id and ParentID for the {0}, {1}
                        // and {2} placeholders, so each reorder request names the row's parent
                        // field and its value.
                        temp.Append("<td>" + GetFormat("<a href=?action=up&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_up.gif /></a><a href=?action=down&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_down.gif /></a>", drv["OrderNum"].ToString(), drv["id"].ToString(), drv["ParentID"].ToString()) + "</td>");
                        temp.Append("<td class=\"manage\"><a href=\"?action=insert&hide=Recommend,InputDate\" class=\"insert\">" + Language.Get("Insert") + "</a><a href=\"?action=show&id=" + drv["id"].ToString() + "\" class=\"show\">" + Language.Get("Show") + "</a><a href=\"?action=update&id=" + drv["id"].ToString() + "&hide=ParentID,Content1,Content2\" class=\"update\">" + Language.Get("Update") + "</a><a href=\"?action=copy&id=" + drv["id"].ToString() + "&hide=ParentID,Content1,Content2\" class=\"copy\">" + Language.Get("Copy") + "</a><a href=\"?action=delete&id=" + drv["id"].ToString() + "&deleteto=parentid\" class=\"delete\" title=\"" + Language.Get("DataDeleteTitle") + "\">" + Language.Get("Delete") + "</a></td>");
                        temp.Append("</tr>");
                        // Each level adds two full-width spaces to the indent: a child of a
                        // top-level row gets two and a grandchild gets four.
                        temp.Append(Recursion(ds, drv["id"].ToString(), firstnull + "　　"));
                    }
                    else
                    {
                        temp.Append("<tr>");
                        temp.Append("<th>" + drv["id"].ToString() + "</th>");
                        temp.Append("<td>" + firstnull + "<img src=images/ico_rater.gif />" + drv["name"].ToString() + "</td>");
                        temp.Append("<td>" + drv["Num"].ToString() + "</td>");
                        temp.Append("<td>" + GetFormat("<a href=?action=up&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_up.gif /></a><a href=?action=down&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_down.gif /></a>", drv["OrderNum"].ToString(), drv["id"].ToString(), drv["ParentID"].ToString()) + "</td>");
                        temp.Append("<td class=\"manage\"><a href=\"?action=show&id=" + drv["id"].ToString() + "\" class=\"show\">" + Language.Get("Show") + "</a><a href=\"?action=update&id=" + drv["id"].ToString() + "&hide=Recommend,InputDate\" class=\"update\">" + Language.Get("Update") + "</a><a href=\"?action=copy&id=" + drv["id"].ToString() + "&hide=Recommend,InputDate\" class=\"copy\">" + Language.Get("Copy") + "</a><a href=\"?action=delete&id=" + drv["id"].ToString() + "&deleteto=parentid\" class=\"delete\" title=\"" + Language.Get("DataDeleteTitle") + "\">" + Language.Get("Delete") + "</a></td>");
                        temp.Append("</tr>");
                        temp.Append(Recursion(ds, drv["id"].ToString(), firstnull + "　　"));
                    }
                }
            }
            return temp.ToString();
        }
        #endregion
    }
}
