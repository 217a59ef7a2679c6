using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zalmetec.Framework.UI.Admin;

namespace Zalmetec.Gongxiang.UI.Admin
{
    public partial class GuestBook : Manage
    {
    }
}
