/*
 * True when the configured key equals the uppercase MD5 hex of site URL plus deadline text, and
 * the deadline parses as a date not earlier than now; a missing deadline gives "[ key ]", which
 * fails to parse.
 */
using System;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.UI {
	/// <summary>
	/// 授权：Page.RegisterKey 为 Page.SiteUrl + Page.Deadline 的密钥，且未过期
	/// </summary>
	public class RegisterKey {
		public static bool IsRegisterKey {
			get {
				DateTime deadline;
				return CAppSettings.ConfigGet("Page.RegisterKey") == CText.GenerateToken(CAppSettings.ConfigGet("Page.SiteUrl") + CAppSettings.ConfigGet("Page.Deadline"))
					&& DateTime.TryParse(CAppSettings.ConfigGet("Page.Deadline"), out deadline) && deadline >= DateTime.Now;
			}
		}
	}
}
