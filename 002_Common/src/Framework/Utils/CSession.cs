using System;
using System.Web;

namespace Zalmetec.Framework.Utils {
	public class CSession {
		public static object Get(string name) {
			// Returns null for a missing key. This needs HttpContext.Current, so it works only
			// inside a request.
			return HttpContext.Current.Session[name];
		}

		public static void Set(string name, object value) {
			HttpContext.Current.Session[name] = value;
		}

		public static void Remove(string name) {
			HttpContext.Current.Session.Remove(name);
		}
	}

	public class CCookie {
		public static string Get(string name) {
			HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
			return cookie == null ? null : cookie.Value;
		}

		/// <summary>
		/// 浏览器关闭即失效
		/// </summary>
		public static void Set(string name, string value = "1") {
			// No Expires is set, so the browser keeps the cookie only until it closes.
			HttpContext.Current.Response.Cookies.Add(new HttpCookie(name, value));
		}

		public static void Set(string name, int days, string value = "1") {
			HttpCookie cookie = new HttpCookie(name, value);
			// The expiry is counted in days from the server's local time.
			cookie.Expires = DateTime.Now.AddDays(days);
			HttpContext.Current.Response.Cookies.Add(cookie);
		}
	}
}
