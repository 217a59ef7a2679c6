/*
 * Part of an HTTP handler class that holds a nopic string field.
 */
using System.Drawing.Drawing2D;
using System.Web;

using Zalmetec.Framework.Common;
namespace Zalmetec.Framework.Common {
	public partial class ImageThum : IHttpHandler {
		public string nopic;
		public bool IsReusable {
			get;
		}

		/// <summary>
		/// Runs once, before the type is first used.
		/// </summary>
		static ImageThum() {
			ZalmetecCode.Startup();
		}
	}
}
