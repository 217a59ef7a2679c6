using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using Zalmetec.Framework.Utils;
using Zalmetec.Framework.UI;

namespace Zalmetec.Gongxiang.UI.Plugins.Rater
{
    public class Login : Origin
    {
        protected System.Web.UI.WebControls.TextBox TB_UserName;
        protected System.Web.UI.WebControls.TextBox TB_Password;
        public Login()
        {
        }
        /// <summary>
        /// Same startup as the admin pages; this type derives from Origin, not Kernel, but still
        /// needs the runtime.
        /// </summary>
        static Login()
        {
            ZalmetecCode.Startup();
        }
    }
}
