using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Gongxiang.UI
{
	public class Default: Zalmetec.Framework.Utils.Origin
	{
		private string _name;
        public static string Version
        {
            get
            {
                return "1.0.0";
            }

        }
        /// <summary>
        /// Read from the LocalMachine registry, unlike the constant Version; "1.0.0" is passed as
        /// the last argument.
        /// </summary>
        public static string SystemVersion
        {
            get
            {
                return Tools.GetRegkeyStringValuer("SOFTWARE/Zalmetec.net/ITSchoolManage/Version", "LocalMachine", "1.0.0");
            }

        }
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }

        }
        public Default()
        {
        }
        /// <summary>
        /// Loads the native runtime before first use.
        /// </summary>
        static Default()
        {
            ZalmetecCode.Startup();
        }
    }
}
