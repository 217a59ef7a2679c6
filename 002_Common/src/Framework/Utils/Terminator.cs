/*
 * Throw and Alert clear the buffered output and send only a message page or an alert script. Go
 * and GoOne redirect to the current or the referring address.
 */
using System.Web;

namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// 提示信息并结束输出
	/// </summary>
	public class Terminator {
		public void Throw(string message) {
			Throw(message, string.Empty, string.Empty, string.Empty, true);
		}

		public void Throw(string message, string url) {
			Throw(message, url, string.Empty, string.Empty, true);
		}

		public void Throw(string message, string url, string title, string linkText, bool showBack) {
			HttpResponse response = HttpContext.Current.Response;
			response.Clear();
			response.Write("<html><head><meta charset=\"utf-8\" /><title>" + title + "</title></head><body><p>" + message + "</p>");
			if (!string.IsNullOrEmpty(url)) response.Write("<a href=\"" + url + "\">" + (string.IsNullOrEmpty(linkText) ? url : linkText) + "</a> ");
			if (showBack) response.Write("<a href=\"javascript:history.back()\">返回</a>");
			response.Write("</body></html>");
			// Response.End stops the page here, so code after a Throw or Alert call does not run.
			response.End();
		}

		public void Alert(string message) {
			HttpResponse response = HttpContext.Current.Response;
			response.Clear();
			// The message is escaped for a JavaScript string literal; after the alert,
			// history.back() returns the browser to the previous page.
			response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(message) + "');history.back();</script>");
			response.End();
		}

		/// <summary>
		/// 转到当前地址
		/// </summary>
		public static void Go() {
			HttpContext.Current.Response.Redirect(CFetch.CurrentUrl);
		}

		/// <summary>
		/// 返回上一页
		/// </summary>
		public static void GoOne() {
			HttpContext.Current.Response.Redirect(CFetch.Referrer);
		}
	}
}
