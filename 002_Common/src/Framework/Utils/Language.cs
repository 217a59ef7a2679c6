/*
 * Reads the element section/key under the root of language.config, reloading the file on every
 * call; section defaults to Default, and a missing entry shows as "[ key ]".
 */
using System.Xml;

namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// 语言包：网站的 Files\Appsettings\language.config
	/// </summary>
	public class Language {
		public static string Get(string key) {
			return Get(key, "Default");
		}

		public static string Get(string key, string section) {
			XmlDocument doc = new XmlDocument();
			doc.Load(CFile.FullPath("Files\\Appsettings\\language.config"));
			XmlNode node = doc.DocumentElement.SelectSingleNode(section + "/" + key);
			return node == null ? "[ " + key + " ]" : node.InnerText;
		}
	}
}
