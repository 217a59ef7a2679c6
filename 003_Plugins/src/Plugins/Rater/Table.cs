/*
 * Builds the scoring form for one course and saves a rater's result. Page_Load requires the
 * RaterUser session, binds the children of one root criterion from C_RaterTable, and prefills the
 * form with any result this rater already saved for the course. ShowParent and ParentCount serve
 * the nested levels of criteria. Input_Click collects the form, adds the rater, course and date,
 * and then updates the existing C_RaterResults row or inserts a new one, so each rater keeps one
 * row per course.
 */
using System;
using System.Collections;
using System.Web;
using System.Data;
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
    /// 评审指标体系
    /// </summary>
    public class Table : Origin
    {
        protected Repeater RepeaterShowTable;
        protected Panel PanelDefault;
        protected CTextBox TB_CountNum;
        protected CTextBox TB_Table;
        protected CTextBox TB_Content;

        protected virtual void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if ((CSession.Get("RaterUser")) == null)
                {
                    Response.Redirect("default.aspx");
                }
                // Roots are rows with parentid 0 and Recommend 0; when several exist, only the one
                // with the highest ordernum, then id, is shown, and with none the repeater is left
                // unbound.
                if (DBHelperShortcut.Count("C_RaterTable", "parentid=0 and Recommend=0") != 0)
                {
                    ShowTable(DBHelperShortcut.Row("C_RaterTable", "ID", "parentid=0 and Recommend=0", "ordernum desc, id desc"));
                }
                //修改数据
                DataView DV=DBHelperShortcut.SelectSql("select * from C_RaterResults where courseid={0} and userid={1}", CFetch.Get("courseid"), Convert.ToInt32(CSession.Get("RaterUserID"))).Tables[0].DefaultView;
                // The lookup uses the courseid query value and RaterUserID; a found row prefills
                // CountNum, Table and Content so the rater edits the saved score instead of
                // starting blank.
                if (DV.Count > 0)
                {
                    TB_CountNum.ControlText = DV[0]["CountNum"].ToString();
                    TB_Table.ControlText = DV[0]["Table"].ToString();
                    TB_Content.ControlText = DV[0]["Content"].ToString();
                }
            }
        }

        /// <summary>
        /// 显示一级评审项
        /// </summary>
        /// <param name="id">父级ID</param>
        public void ShowTable(string id)
        {
            // Children are listed by ordernum, highest first.
            RepeaterShowTable.DataSource = DBHelperShortcut.Select("C_RaterTable", "parentid = " + id, "ordernum desc");
            RepeaterShowTable.DataBind();
        }

        /// <summary>
        /// 显示下级评审项
        /// </summary>
        /// <param name="id">父级ID</param>
        protected DataTable ShowParent(string id)
        {
            DBHelper dh = new DBHelper();
            // Returns the direct children of id as a DataTable, highest OrderNum first, with one
            // query per call.
            return dh.ExecuteDataSet("select * from C_RaterTable where ParentId=" + id + " order by OrderNum desc").Tables[0];
        }

        /// <summary>
        /// 统计下级评审项数量
        /// </summary>
        /// <param name="id">父级id</param>
        /// <returns></returns>
        public int ParentCount(string id)
        {
            // Counts direct children only, so a leaf item gives 0.
            return DBHelperShortcut.Count("C_RaterTable", "ParentId=" + id);
        }

        /// <summary>
        /// 插入评审结果
        /// </summary>
        protected void Input_Click(object sender, EventArgs e)
        {
            Hashtable HT = new Hashtable();

            // Controls map to columns by the text after the first underscore, so TB_CountNum,
            // TB_Table and TB_Content fill CountNum, Table and Content.
            foreach (Control val in PanelDefault.Controls)
            {
                if (val is IWebControls)
                {
                    HT.Add(val.ID.Remove(0, val.ID.IndexOf('_') + 1), (val as IWebControls).ControlValue);
                }
            }
            HT.Add("UserID", CSession.Get("RaterUserID"));//插入评审用户
            HT.Add("CourseID", CFetch.Get("courseid"));//插入课程
            HT.Add("InputDate", CFetch.UserDate);

            // This repeats Page_Load's lookup so that a second submit updates the same row instead
            // of adding another.
            DataView DV=DBHelperShortcut.SelectSql("select * from C_RaterResults where courseid={0} and userid={1}", CFetch.Get("courseid"), Convert.ToInt32(CSession.Get("RaterUserID"))).Tables[0].DefaultView;
            if (DV.Count > 0)
            {
                // The found id is converted to an int before it is put into the where string.
                DBHelperShortcut.Update("C_RaterResults", HT, "id =" + Convert.ToInt32(DV[0]["id"].ToString()));
            }
            else
            {
                DBHelperShortcut.Insert("C_RaterResults", HT);
            }

            new Terminator().Throw(Language.Get("DataOk"));
        }
    }
}
