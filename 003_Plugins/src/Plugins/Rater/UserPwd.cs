/*
 * Lets a signed-in rater change their password or log out.
 */
using System;
using System.Collections.Generic;
using Zalmetec.Framework;
using Zalmetec.Framework.Common;
using Zalmetec.Framework.Controls.FormControl;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;
using System.Collections;

namespace Zalmetec.Jingpin.UI.Plugins.Rater
{
    public class UserPwd : Zalmetec.Framework.Utils.Origin
    {
        public CTextBox TB_PassWord;

        protected void Input_Click(object sender, EventArgs e)
        {
            //生成信息
            string PassWord = TB_PassWord.Text.Trim();
            // A blank entry changes nothing. Otherwise the C_RaterUser row whose id is the
            // session's RaterUserID gets the GenerateToken value of the trimmed password.
            if (!string.IsNullOrEmpty(PassWord))
            {
                //填入数据
                Hashtable fields = new Hashtable();
                fields.Add("PassWord", CText.GenerateToken(PassWord));
                DBHelperShortcut.Update("C_RaterUser", fields, "id =" + CSession.Get("RaterUserID"));
                new Terminator().Throw(Language.Get("UserPwdOK"), "default.aspx");
            }
        }


        protected void Loginout_Click(object sender, EventArgs e)
        {
            // Only the RaterUser session key is removed here.
            CSession.Remove("RaterUser");
            Response.Redirect("default.aspx");
        }
    }
}
