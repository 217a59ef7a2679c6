/*
 * Rater login. GetLogin looks up C_RaterUser by user name and the token of the typed password. It
 * rejects unknown or expired accounts through Terminator, and otherwise stores the rater's ID and
 * course value in session. Login_Click trims both fields, calls GetLogin and then redirects to
 * main.aspx.
 */
using System;
using System.Web.UI.WebControls;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Common;
using System.Data.Common;

namespace Zalmetec.Jingpin.UI.Plugins.Rater
{
    public class Login : Origin
    {
        protected TextBox TB_UserName;
        protected TextBox TB_Password;

        protected void Login_Click(object sender, EventArgs e)
        {
            string name = TB_UserName.Text.Trim();
            string pass = TB_Password.Text.Trim();

            GetLogin(name, pass);

            Response.Redirect("main.aspx");
            
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Password"></param>
        public void GetLogin(string Name, string Password)
        {
            DBHelper DB = new DBHelper();
            DB.ParameterAdd("@UserName", Name);
            // The Password column must hold the CText.GenerateToken output, not the plain
            // password.
            DB.ParameterAdd("@Password", CText.GenerateToken(Password));

            // Selected column positions are 0 ID, 1 Name, 2 CourseID and 3 LastDate. The indexes
            // used below depend on this order.
            DbDataReader dbr = DB.ExecuteReader("select ID,Name,CourseID,LastDate from C_RaterUser where UserName = @UserName and Password = @Password");
            // An account expires once LastDate is earlier than now. For example, a LastDate of
            // yesterday gives negative minutes and raises "UserLastDate".
            if (!dbr.Read()) { new Terminator().Throw(Language.Get("UserError")); }
            else if ((Convert.ToDateTime(dbr[3].ToString()) - DateTime.Now).TotalMinutes < 0) { new Terminator().Throw(Language.Get("UserLastDate")); }

            else
            {
                // session
                CSession.Set("RaterUserID", dbr[0].ToString());
                // "RaterUser" holds the CourseID column value, not a name.
                CSession.Set("RaterUser", dbr[2].ToString());
            }
            dbr.Close();
        }

        
    }
}
