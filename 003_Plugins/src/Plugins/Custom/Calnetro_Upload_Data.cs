/*
 * Lets a logged-in user view and replace three per-user text fields, shiyan, zuoye and wenxian, on
 * their own C_User row, and exports the wenxian column as a yearly spreadsheet. Page_Load uses the
 * action query value to choose which panel to show and fills its text box from the current user's
 * row. The button handlers write the edited value back, either through Insert or as a direct
 * update. They then pass a message and a return URL to Terminator. Down serves a saved file for
 * the current year if one exists; otherwise ExportExcel builds the file, streams it, and saves the
 * same text to disk so later requests that year redirect to it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Controls.FormControl;

namespace Zalmetec.Jingpin.UI.Plugins.Custom
{
    public class Calnetro_Upload_Data : Kernel
    {
        protected Panel PanelShiyan;
        protected Panel PanelZuoye;
        protected Panel PanelWenxian;
        protected CTextBox TB_ShiyanContent;
        protected CTextBox TB_ZuoyeContent;
        protected CTextBox TB_WenxianContent;

        /// <summary>
        /// Every read and update here targets this table, and IsAdmin looks for this name, wrapped
        /// in commas, inside the user's Group value.
        /// </summary>
        private string Table = "C_User";

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = CFetch.Get("action");
            if (!IsPostBack)
            {
                ViewState["BackUrl"] = CFetch.Referrer;
                // All three panels start hidden so only the one named by action shows; an unknown
                // or missing action leaves no panel visible, and "down" shows none while the file
                // is served.
                PanelShiyan.Visible = false;
                PanelZuoye.Visible = false;
                PanelWenxian.Visible = false;
                switch (action)
                {
                    case "shiyan":
                        PanelShiyan.Visible = true;
                        TB_ShiyanContent.Text = DBHelperShortcut.Row(Table, "shiyan", "id =" + LoginKey("UserID"));
                        break;
                    case "zuoye":
                        PanelZuoye.Visible = true;
                        TB_ZuoyeContent.Text = DBHelperShortcut.Row(Table, "zuoye", "id =" + LoginKey("UserID"));
                        break;
                    case "wenxian":
                        PanelWenxian.Visible = true;
                        TB_WenxianContent.Text = DBHelperShortcut.Row(Table, "wenxian", "id =" + LoginKey("UserID"));
                        break;
                    case "down":
                        Down();
                        break;
                }
                Page.DataBind();
            }
        }

        /// <summary>
        /// 下载文献Excel表格
        /// </summary>
        protected void Down()
        {
            // The file name depends only on the current year, so once that year's file exists it
            // is reused for every later download that year instead of being rebuilt.
            int year = Convert.ToInt32(DateTime.Now.ToString("yyyy"));
            string url = "upload/file/wenxian/" + year.ToString() + ".xls";
            if (!CFile.FileExists(url))
            {
                // The query keeps users whose inputdate year is earlier than the current year,
                // newest id first, and the column aliases become the header row, since the
                // GridView generates its columns from the result.
                ExportExcel("select name as 姓名,username as 登录用户名,wenxian as 翻译文献信息,inputdate as 会员注册时间 from c_user where Year(inputdate) < " + year + " order by id desc");
            }
            else
            {
                Response.Redirect("../../" + url);
            }
        }

        /// <summary>
        /// 实验考核文件上传
        /// </summary>
        protected void ShiyanInsert_Click(object sender, EventArgs e)
        {
            // The trimmed text box value is stored as-is; Insert treats it as a path to an
            // uploaded file.
            Insert("shiyan", TB_ShiyanContent.Text.Trim());
        }

        /// <summary>
        /// 学生作业文件上传
        /// </summary>
        protected void ZuoyeInsert_Click(object sender, EventArgs e)
        {
            Insert("zuoye", TB_ZuoyeContent.Text.Trim());
        }

        /// <summary>
        /// 翻译文献信息上传
        /// </summary>
        protected void WenxianInsert_Click(object sender, EventArgs e)
        {
            // wenxian holds plain text, so it is written straight to the user's row without the
            // old-file removal that Insert performs.
            Hashtable HT = new Hashtable();
            HT.Add("wenxian", TB_WenxianContent.Text.Trim());
            DBHelperShortcut.Update(Table, HT, "id =" + LoginKey("UserID"));
            new Terminator().Throw("翻译文献信息更新成功！", "default.aspx?action=wenxian");
        }

        /// <summary>
        /// Insert reads the current value before overwriting it so the old upload can be removed.
        /// It deletes the old file only when that value is non-empty, differs from the new path and
        /// passes IsUpload, so resubmitting the same path keeps the file.
        /// </summary>
        protected void Insert(string field, string path)
        {
            string data = DBHelperShortcut.Row(Table, field, "id =" + LoginKey("UserID"));
            if (!String.IsNullOrEmpty(data) && data!=path && IsUpload(data))
            {
                CFile.FileDelete(Server.MapPath(data));
            }
            Hashtable HT = new Hashtable();
            HT.Add(field, path);
            DBHelperShortcut.Update(Table, HT, "id =" + LoginKey("UserID"));
            // The return URL carries the same field name as action, so the user comes back to the
            // panel they edited.
            new Terminator().Throw("文件更新成功！", "default.aspx?action=" + field);
        }

        public bool IsAdmin
        {
            get
            {
                // The && short-circuits, so LoginKey is not called without a login session; the
                // Group value must have a comma on each side of C_User to match.
                return CSession.Get("Login") != null && LoginKey("Group").Contains("," + Table + ",");
            }
        }

        protected void Loginout_Click(object sender, EventArgs e)
        {
            InsertLog("Loginout", Table);
            Loginout();
            // The current action is carried into the redirect so the user returns to the same
            // panel after logging out.
            Response.Redirect("default.aspx?action=" + CFetch.Get("action"));
        }

        /// <summary>
        /// 导出文件到Excel
        /// </summary>
        public void ExportExcel(string sql)
        {
            GridView dg = null;
            HttpContext context = HttpContext.Current;
            StringWriter sw = null;
            HtmlTextWriter htw = null;
            if (sql != null)
            {
                // Headers, encoding and content type are set before any grid output so the
                // response is sent as an .xls attachment named after the current year.
                context.Response.Write("<meta http-equiv='Content-Type'; content='text/html';charset='utf-8'>");
                context.Response.AppendHeader("Content-Disposition", "attachment;"
                + "Filename=" + HttpUtility.UrlEncode(DateTime.Now.ToString("yyyy"), Encoding.UTF8) + ".xls");
                context.Response.ContentEncoding = Encoding.UTF8;
                context.Response.Charset = "utf-8";
                context.Response.ContentType = "application/vnd.ms-excel";
                sw = new StringWriter();
                htw = new HtmlTextWriter(sw);
                // A new GridView renders the query result as an HTML table into sw; that one
                // string is both written to the response and saved to disk.
                dg = new GridView();
                dg.DataSource = DBHelperShortcut.SelectSql(sql).Tables[0].DefaultView;
                dg.DataBind();
                dg.RenderControl(htw);
                context.Response.Write(sw.ToString());
                // The file is saved under the same year path that Down checks, so the next
                // download that year redirects to it; Response.End then stops the page so no page
                // markup follows the table.
                CFile.FileCreate("upload/file/wenxian/" + DateTime.Now.ToString("yyyy") + ".xls", sw.ToString(), Encoding.UTF8);
                context.Response.End();
            }
        }
    }
}
