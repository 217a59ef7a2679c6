/*
 * Lists the courses assigned to a logged-in rater and links each one to its scoring page. The
 * RaterUser session value holds a comma-separated list of course ids; without it the page
 * redirects to default.aspx. IsRater reports, per course, whether this rater already has a
 * C_RaterResults row, and CourseSite chooses the link for a course.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;

namespace Zalmetec.Jingpin.UI.Plugins.Rater
{
    /// <summary>
    /// 专家评审
    /// </summary>
    public class Main : Origin
    {
        protected Repeater RepeaterShowCourse;

        protected virtual void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if ((CSession.Get("RaterUser")) == null)
                {
                    Response.Redirect("default.aspx");
                }
                ShowCourse(CSession.Get("RaterUser").ToString());
            }
        }
        public void ShowCourse(string courseid)
        {
            // Leading and trailing commas are trimmed for the in clause, so ",3,7," becomes "3,7".
            RepeaterShowCourse.DataSource = DBHelperShortcut.Select("C_Course", "id in (" + courseid.Trim(',') + ")");
            RepeaterShowCourse.DataBind();
        }

        public string IsRater(string id)
        {
            // A result is found by RaterUserID and course id. When one exists, the link switches
            // to editing and shows the saved CountNum and InputDate, each read with its own query.
            if (DBHelperShortcut.Exists("C_RaterResults", "userid = " + CSession.Get("RaterUserID") + " and courseid=" + id))
            {
                return "<a href=\"table.aspx?courseid=" + id + "\" class=\"rater\">修改评分结果</a> - 总得分：" + DBHelperShortcut.Row("C_RaterResults", "CountNum", "userid = " + CSession.Get("RaterUserID") + " and courseid=" + id) + " - 评审时间：" + DBHelperShortcut.Row("C_RaterResults", "InputDate", "userid = " + CSession.Get("RaterUserID") + " and courseid=" + id);
            }
            return "<a href=\"table.aspx?courseid=" + id + "\" class=\"rater\">给该课程评分</a>";
        }

        public string CourseSite(string isguqiu, string dirname,string sitewww)
        {
            // Only an isguqiu of "0" builds a local path from SitePath plus course/ plus dirname;
            // any other value returns sitewww unchanged.
            if (isguqiu == "0")
            {
                return CAppSettings.SitePath + "course/" + dirname;
            }
            return sitewww;
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            // Removing RaterUser is enough to log out, because this page and the scoring page both
            // check only that key.
            CSession.Remove("RaterUser");
            Response.Redirect("default.aspx");
        }
    }
}
