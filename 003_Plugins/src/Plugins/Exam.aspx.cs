/*
 * Builds a random quiz for a chosen exam class and then grades it. Show_Click reads the class's
 * pipe-separated Config, draws a random set of each of four question types from C_Exam, binds them
 * and keeps each DataSet in Session. Answer_Click checks every posted field against the stored
 * answer and adds up per-type points. It then rebinds from Session so the same questions reappear
 * with results shown, and disables answering. Config slots pair a count with a point value per
 * type: 0/1 for Type 1, 2/3 for Type 2, 4/5 for Type 3 and 6/7 for Type 4.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Controls;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Jingpin.UI.Plugins
{
	public class Exam : Origin
	{
		protected Panel PanelShow;
		protected Panel PanelDefault;
		protected Panel PanelLogin;
		protected Repeater RepeaterDanxuanShow;
		protected Repeater RepeaterDuoxuanShow;
		protected Repeater RepeaterPanduanShow;
		protected Repeater RepeaterTiankongShow;
		protected CDropDownList DDL_Class;
		protected Button ButtonAnswer;
		protected Label LabelAnswer;
		protected Literal LiteralAnswer;

		protected void Page_Load(object sender, EventArgs e)
		{
			string action = CFetch.Get("action");

            if (!IsPostBack)
            {
                ViewState["BackUrl"]  = CFetch.Referrer;
				PanelDefault.Visible  = false;
				PanelShow.Visible     = false;

				switch (action)
				{
					case "show":
						{
							PanelShow.Visible = true;
							break;
						}
					default:
						{
							PanelDefault.Visible = true;
							break;
						}
				}
            }
		}

		protected void Show_Click(object sender, EventArgs e)
		{
			PanelDefault.Visible = false;
			PanelShow.Visible = true;

			// ClassID goes into ViewState because Answer_Click runs in a later postback and must
			// read the same Config.
			int classID = Convert.ToInt32(DDL_Class.ControlValue);
			ViewState["ClassID"] = classID;

			// One value from 1 to 999 (Next excludes its upper bound) feeds the Rnd ordering of
			// all four queries, so the draw changes with each click.
			int random = new System.Random().Next(1, 1000);

			// A count of 0 in a type's slot hides that repeater instead of querying. Each
			// GetConfig call reads the Config row from the database again.
			if (GetConfig(classID, 0) != 0)
			{
				// The assignment stores the DataSet in Session and uses it as DataSource in one
				// step. The Session copy lets Answer_Click rebind exactly these questions.
				RepeaterDanxuanShow.DataSource = (Session["Danxuan"] = new DBHelper().ExecuteDataSet("select top " + GetConfig(classID, 0) + " * from C_Exam where Type=1 and ClassID=" + classID + " Order by Rnd(" + (-1 * random).ToString() + "*id)"));
				RepeaterDanxuanShow.DataBind();
			}
			else
			{
				RepeaterDanxuanShow.Visible = false;
			}

			if (GetConfig(classID, 2) != 0)
			{
				RepeaterDuoxuanShow.DataSource = (Session["Duoxuan"] = new DBHelper().ExecuteDataSet("select top " + GetConfig(classID, 2) + " * from C_Exam where Type=2 and ClassID=" + classID + " Order by Rnd(" + (-1 * random).ToString() + "*id)"));
				RepeaterDuoxuanShow.DataBind();
			}
			else
			{
				RepeaterDuoxuanShow.Visible = false;
			}

			if (GetConfig(classID, 4) != 0)
			{
				RepeaterPanduanShow.DataSource = (Session["Panduan"] = new DBHelper().ExecuteDataSet("select top " + GetConfig(classID, 4) + " * from C_Exam where Type=3 and ClassID=" + classID + " Order by Rnd(" + (-1 * random).ToString() + "*id)"));
				RepeaterPanduanShow.DataBind();
			}
			else
			{
				RepeaterPanduanShow.Visible = false;
			}

			if (GetConfig(classID, 6) != 0)
			{
				RepeaterTiankongShow.DataSource = (Session["Tiankong"] = new DBHelper().ExecuteDataSet("select top " + GetConfig(classID, 6) + " * from C_Exam where Type=4 and ClassID=" + classID + " Order by Rnd(" + (-1 * random).ToString() + "*id)"));
				RepeaterTiankongShow.DataBind();
			}
			else
			{
				RepeaterTiankongShow.Visible = false;
			}

			LabelAnswer.Text = string.Empty;
			ButtonAnswer.Enabled = true;
		}

		protected void Answer_Click(object sender, EventArgs e)
		{
			int score   = 0;
			int classID = Convert.ToInt32(ViewState["ClassID"]);

			// Every posted field other than the two state fields and the two buttons is taken as a
			// question id. Convert.ToInt32 throws FormatException on any other non-numeric key, so
			// the form must post no other named fields.
			for (int i = 0; i < Request.Form.Count; i++)
			{
				if (Request.Form.GetKey(i) != "__EVENTVALIDATION" && Request.Form.GetKey(i) != "__VIEWSTATE" && Request.Form.GetKey(i) != "ButtonAnswer" && Request.Form.GetKey(i) != "ButtonReset")
				{
					DataView dataSource = new DBHelper().ExecuteDataSet("select Type,Answer from C_Exam where id=" + Convert.ToInt32(Request.Form.GetKey(i))).Tables[0].DefaultView;

					// Column 0 is Type and column 1 is Answer, following the select list. The
					// posted value must equal the stored answer string exactly to score.
					if (Request.Form[i] == dataSource[0][1].ToString())
					{
						// For example, with Config "10|2|5|3|10|1|0|0", a correct Type 1 answer
						// adds slot 1, which is 2 points, and a correct Type 2 answer adds 3.
						switch (dataSource[0][0].ToString())
						{
							case "1":
								{
									score = score + GetConfig(classID, 1);
									break;
								}
							case "2":
								{
									score = score + GetConfig(classID, 3);
									break;
								}
							case "3":
								{
									score = score + GetConfig(classID, 5);
									break;
								}
							case "4":
								{
									score = score + GetConfig(classID, 7);
									break;
								}
						}
					}

					// Each posted answer is appended as an HTML-encoded hidden field named
					// Answer_Name_ plus the question id. These fields build up in LiteralAnswer
					// across the loop.
					LiteralAnswer.Text = LiteralAnswer.Text + "<input type=\"hidden\" name=\"Answer_Name_" + Request.Form.GetKey(i) + "\" value=\"" + Server.HtmlEncode(Request.Form[i]) + "\">";
				}
			}

			LabelAnswer.Text = "您得到的分数是：" + score + "分";

			if (GetConfig(classID, 0) != 0)
			{
				// Binding from Session rather than querying again keeps the same random selection
				// that was shown.
				RepeaterDanxuanShow.DataSource = Session["Danxuan"];
				RepeaterDanxuanShow.DataBind();
			}
			else
			{
				RepeaterDanxuanShow.Visible = false;
			}

			if (GetConfig(classID, 2) != 0)
			{
				RepeaterDuoxuanShow.DataSource = Session["Duoxuan"];
				RepeaterDuoxuanShow.DataBind();
			}
			else
			{
				RepeaterDuoxuanShow.Visible = false;
			}

			if (GetConfig(classID, 4) != 0)
			{
				RepeaterPanduanShow.DataSource = Session["Panduan"];
				RepeaterPanduanShow.DataBind();
			}
			else
			{
				RepeaterPanduanShow.Visible = false;
			}

			if (GetConfig(classID, 6) != 0)
			{
				RepeaterTiankongShow.DataSource = Session["Tiankong"];
				RepeaterTiankongShow.DataBind();
			}
			else
			{
				RepeaterTiankongShow.Visible = false;
			}

			ButtonAnswer.Enabled = false;

			Session["Danxuan"] = Session["Duoxuan"] = Session["Panduan"] = null;

			// LabelResults is made visible in every bound item only after grading, so results
			// appear once the score is shown.
			for (int i = 0; i < RepeaterDanxuanShow.Items.Count; i++)
			{
				RepeaterDanxuanShow.Items[i].FindControl("LabelResults").Visible = true;
			}
			for (int i = 0; i < RepeaterDuoxuanShow.Items.Count; i++)
			{
				RepeaterDuoxuanShow.Items[i].FindControl("LabelResults").Visible = true;
			}
			for (int i = 0; i < RepeaterPanduanShow.Items.Count; i++)
			{
				RepeaterPanduanShow.Items[i].FindControl("LabelResults").Visible = true;
			}
			for (int i = 0; i < RepeaterTiankongShow.Items.Count; i++)
			{
				RepeaterTiankongShow.Items[i].FindControl("LabelResults").Visible = true;
			}
		}

		protected void Reset_Click(object sender, EventArgs e)
		{
			Session["Danxuan"] = Session["Duoxuan"] = Session["Panduan"] = null;
			Response.Redirect("default.aspx");
		}

		/// <summary>
		/// Returns slot i of the Config column for exam class id as an int. For example,
		/// "10|2|5|3|10|1|0|0" with i = 2 gives 5. A Config with fewer than i + 1 slots throws
		/// IndexOutOfRangeException, and a non-numeric slot throws FormatException.
		/// </summary>
		public int GetConfig(int id, int i)
		{
			string config = DBHelperShortcut.Row("C_Examclass", "Config", "id=" + id);
			return Convert.ToInt32(config.Split('|')[i]);
		}
	}
}
