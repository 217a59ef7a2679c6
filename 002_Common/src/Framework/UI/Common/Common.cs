/*
 * A subclass of Origin that adds only an empty public constructor and a static constructor.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.Remoting.Messaging;
using System.Web;
using System.Web.UI;
using System.Xml.Schema;

using Zalmetec.Framework.UI.Common;
using Zalmetec.Framework.Utils;
namespace Zalmetec.Framework.UI.Common {
	public class Common : Origin {
		public Common() {
		}

		/// <summary>
		/// Called once per application domain, before the first instance or static member is used.
		/// </summary>
		static Common() {
			ZalmetecCode.Startup();
		}
	}
}
