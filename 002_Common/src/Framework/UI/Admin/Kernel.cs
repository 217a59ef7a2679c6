/*
 * Admin page base class that checks access in OnInit before the base init runs. Visitors without a
 * "Login" session table are sent to login.aspx with the current address and this page's table.
 * Users whose group lacks the table are stopped with a message. InsertLog writes an action row to
 * C_Log, with user 0 when nobody is logged in.
 */
using System;
using System.Collections;
using Zalmetec.Framework.Data;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.UI.Admin {
	/// <summary>
	/// 管理页面的基类：未登录转到本目录的 login.aspx，所在组没有本页的表时拒绝
	/// </summary>
	public class Kernel : Origin {
		/// <summary>
		/// "C_" + 页面代码类的名称
		/// </summary>
		public string Table {
			get {
				// Walks up the base classes to the first one declared in this class's assembly, so
				// the name comes from that class rather than the runtime page type.
				Type type = GetType();
				while (type.Assembly != typeof(Kernel).Assembly) type = type.BaseType;
				return "C_" + type.Name;
			}
		}

		protected override void OnInit(EventArgs e) {
			Hashtable login = CSession.Get("Login") as Hashtable;
			if (login == null) {
				Response.Redirect("login.aspx?url=" + Server.UrlEncode(CFetch.CurrentUrl) + "&table=" + Table);
			}
			string group = login["Group"].ToString();
			// An empty group passes every page; otherwise the table must appear between commas, as
			// in ",C_News,C_User," allowing C_News.
			if (group != string.Empty && !group.Contains("," + Table + ",")) {
				new Terminator().Throw(Language.Get("PowerError"));
			}
			base.OnInit(e);
		}

		public static void InsertLog(string type, string table) {
			InsertLog(type, table, string.Empty);
		}

		public static void InsertLog(string type, string table, string content) {
			Hashtable login = CSession.Get("Login") as Hashtable;
			Hashtable fields = new Hashtable();
			fields.Add("UserID", login == null ? "0" : login["UserID"]);
			fields.Add("Type", type);
			fields.Add("TableName", table);
			fields.Add("Content", content);
			fields.Add("InputIP", CFetch.UserIp);
			fields.Add("InputDate", CFetch.UserDate);
			DBHelperShortcut.Insert("C_Log", fields);
		}
	}
}
