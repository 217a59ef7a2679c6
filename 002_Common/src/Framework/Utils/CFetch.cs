using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// Its only purpose is to select the integer overload of Get.
	/// </summary>
	public enum CheckGetEnum {
		Int
	}

	/// <summary>
	/// 请求信息与邮件
	/// </summary>
	public class CFetch {
		private static HttpRequest Request {
			get { return HttpContext.Current.Request; }
		}

		/// <summary>
		/// 地址参数，没有时为空
		/// </summary>
		public static string Get(string name) {
			return Request.QueryString[name] ?? string.Empty;
		}

		/// <summary>
		/// 整数地址参数，不是整数时为 "0"
		/// </summary>
		public static string Get(string name, CheckGetEnum check) {
			int value;
			// Returns the normalised number text. For example, " 12" gives "12", while "abc" or a
			// value past Int32 gives "0". The result is always safe to join into numeric SQL.
			return int.TryParse(Get(name), out value) ? value.ToString() : "0";
		}

		public static string Referrer {
			// Without a referrer, the current address is used instead.
			get { return Request.UrlReferrer == null ? CurrentUrl : Request.UrlReferrer.ToString(); }
		}

		public static string CurrentUrl {
			get { return Request.RawUrl; }
		}

		public static string UserIp {
			get { return Request.UserHostAddress; }
		}

		public static DateTime UserDate {
			get { return DateTime.Now; }
		}

		public static string ServerDomain {
			get { return Request.Url.Host; }
		}

		public static string Domain {
			get { return Request.Url.GetLeftPart(UriPartial.Authority); }
		}

		public static string ServerIP {
			get { return Request.ServerVariables["LOCAL_ADDR"]; }
		}

		public static string UserWindows {
			get { return Request.Browser.Platform; }
		}

		public static string UserBrowser {
			get { return Request.Browser.Browser + " " + Request.Browser.Version; }
		}

		/// <summary>
		/// 本站的地址（以 / 开头，不以 // 或 /\ 开头）原样返回，否则返回 other
		/// </summary>
		public static string LocalUrl(string url, string other) {
			// Rejects "//host" and "/\host", which browsers can read as another host. Null and
			// relative addresses also return other.
			return url != null && url.StartsWith("/") && !url.StartsWith("//") && !url.StartsWith("/\\") ? url : other;
		}

		public static string MapPath(string path) {
			return HttpContext.Current.Server.MapPath(path);
		}

		/// <summary>
		/// 按网站设置 Email.* 发送邮件
		/// </summary>
		public static void SendMail(string to, string title, string html) {
			SendMail(to, title, html, CAppSettings.ConfigGet("Email.Smtp"), CAppSettings.ConfigGet("Email.Name"), CAppSettings.ConfigGet("Email.Password"), CAppSettings.ConfigGet("Email.Form"));
		}

		public static void SendMail(string to, string title, string html, string smtp, string name, string password, string from) {
			// The setting has the form "host:port", and the port defaults to 25. A port that is
			// not a number throws FormatException.
			string[] server = smtp.Split(':');
			using (SmtpClient client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25))
			using (MailMessage message = new MailMessage(from, to, title, html)) {
				// Credentials are set only when a user name is configured.
				if (!string.IsNullOrEmpty(name)) client.Credentials = new NetworkCredential(name, password);
				message.IsBodyHtml = true;
				message.BodyEncoding = message.SubjectEncoding = Encoding.UTF8;
				client.Send(message);
			}
		}
	}
}
