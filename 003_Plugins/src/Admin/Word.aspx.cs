/*
 * Renders every row of Table as an indented HTML table tree for the admin list, and hides the
 * default pager and repeater. Tree runs one query that loads all rows, ordered by OrderNum then id
 * descending. It passes that DataSet to Recursion, starting at ParentId 0. Recursion filters the
 * in-memory set once per level and calls itself for each child, so building the tree never queries
 * the database again.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.UI.Admin;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Admin
{
    public class Word : Manage
	{
        protected override void Action()
        {
            // Both default list controls are hidden before base.Action runs, so the page shows
            // only the tree built by Tree().
            PageDefault.Visible       = false;
            RepeaterDefault.Visible   = false;
            base.Action();
        }

        protected override void Manage_Click(object sender, EventArgs e)
        {
            base.Manage_Click(sender, e);
        }

        public string Tree()
        {
            return Recursion(DBHelperShortcut.Select(Table, null, "OrderNum desc, id desc"), "0", "");
        }

        /// <summary>
        /// Emits one row for each record whose ParentId equals firstid, each followed at once by
        /// its own descendants, so children sit directly under their parent. firstnull is the
        /// indent prefix and grows by two full-width spaces per level, so a grandchild of a
        /// top-level row gets four. A level with no matching rows returns an empty string, which
        /// ends that branch.
        /// </summary>
        public string Recursion(DataSet ds, string firstid, string firstnull)
        {
            StringBuilder sb        = new StringBuilder();
            DataView dvParent       = new DataView();
            dvParent.Table          = ds.Tables[0];
            // firstid goes into the filter unquoted, so it must be a numeric id string such as
            // "0".
            dvParent.RowFilter      = "ParentId=" + firstid;

            if (dvParent.Count > 0)
            {
                foreach (DataRowView drvParent in dvParent)
                {
                    sb.Append("<tr>");
                    sb.Append("<th>" + drvParent["id"].ToString() + "</th>");
                    sb.Append("<td>" + firstnull + "<img src=images/ico_jingpin.gif /><strong>" + drvParent["name"].ToString() + "</strong></td>");

                    // The arguments fill {0} with OrderNum, {1} with id and {2} with ParentID, so
                    // each arrow link carries the row's own order value and parent.
                    sb.Append("<td>" + GetFormat("<a href=?action=up&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_up.gif /></a><a href=?action=down&ordernum={0}&field=parentid&parentid={2}&id={1}><img src=images/ico_down.gif /></a>", drvParent["OrderNum"].ToString(), drvParent["id"].ToString(), drvParent["ParentID"].ToString()) + "</td>");
                    sb.Append("<td>" + drvParent["InputDate"].ToString() + "</td>");

                    sb.Append("<td class=\"manage\"><a href=\"?action=show&id=" + drvParent["id"].ToString() + "\" class=\"show\">" + Language.Get("Show") + "</a><a href=\"?action=update&id=" + drvParent["id"].ToString() + "\" class=\"update\">" + Language.Get("Update") + "</a><a href=\"?action=copy&id=" + drvParent["id"].ToString() + "\" class=\"copy\">" + Language.Get("Copy") + "</a><a href=\"?action=delete&id=" + drvParent["id"].ToString() + "&deleteto=parentid\" class=\"delete\" title=\"" + Language.Get("DataDeleteTitle") + "\">" + Language.Get("Delete") + "</a></td>");
                    sb.Append("</tr>");

                    // Recurse with this row's id as the new parent and a deeper indent.
                    sb.Append(Recursion(ds, drvParent["id"].ToString(), firstnull + "　　"));
                }
            }

            return sb.ToString();
        }
    }
}
