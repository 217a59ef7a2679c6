/*
 * Reads and writes "add" entries in XML settings files resolved by CFile: the site file at
 * ConfigPath and web.config. ConfigGet reloads the file on every call. All writes go through
 * Write, which loads the file, finds or creates the section and the entry, sets the value and
 * saves.
 */
using System.Web.Configuration;
using System.Xml;

namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// 网站设置：web.config 与 Files\Appsettings\config.config
	/// </summary>
	public class CAppSettings {
		public static string ConfigPath {
			get { return "Files\\Appsettings\\config.config"; }
		}

		public static string Style {
			get { return "Files\\Templates\\"; }
		}

		/// <summary>
		/// 当前网站的虚拟目录（web.config 的 Page.SitePath）
		/// </summary>
		public static string SitePath {
			get { return WebConfigurationManager.AppSettings["Page.SitePath"]; }
		}

		public static string SiteName {
			get { return ConfigGet("Page.SiteName"); }
		}

		/// <summary>
		/// 数据库文件的路径
		/// </summary>
		public static string DataLink {
			get { return DataLinkConnectionString; }
		}

		public static string DataLinkConnectionString {
			// Throws NullReferenceException when web.config has no connection string named
			// DataLink.
			get { return WebConfigurationManager.ConnectionStrings["DataLink"].ConnectionString; }
		}

		/// <summary>
		/// 读设置，没有时为 "[ key ]"
		/// </summary>
		public static string ConfigGet(string key) {
			XmlDocument doc = new XmlDocument();
			doc.Load(CFile.FullPath(ConfigPath));
			// Matches an add element with that key anywhere in the document, not only inside
			// appSettings.
			XmlElement node = (XmlElement)doc.SelectSingleNode("//add[@key='" + key + "']");
			return node == null ? "[ " + key + " ]" : node.GetAttribute("value");
		}

		public static void ConfigSet(string key, string value) {
			ConfigSet(key, value, ConfigPath);
		}

		public static void ConfigSet(string key, string value, string path) {
			Write(path, "appSettings", "key", key, "value", value, true);
		}

		/// <summary>
		/// 没有该设置时加入
		/// </summary>
		public static void ConfigCreate(string key, string value) {
			Write(ConfigPath, "appSettings", "key", key, "value", value, false);
		}

		/// <summary>
		/// 写本网站 web.config 的 appSettings
		/// </summary>
		public static void Set(string key, string value) {
			Write("web.config", "appSettings", "key", key, "value", value, true);
		}

		public static void SetConnection(string name, string value) {
			Write("web.config", "connectionStrings", "name", name, "connectionString", value, true);
		}

		private static void Write(string path, string section, string keyName, string key, string valueName, string value, bool overwrite) {
			string file = CFile.FullPath(path);
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			// Uses the first element named section anywhere in the file, creating it under the
			// root element when absent.
			XmlNode parent = doc.SelectSingleNode("//" + section) ?? doc.DocumentElement.AppendChild(doc.CreateElement(section));
			XmlElement node = (XmlElement)parent.SelectSingleNode("add[@" + keyName + "='" + key + "']");
			if (node == null) {
				node = (XmlElement)parent.AppendChild(doc.CreateElement("add"));
				node.SetAttribute(keyName, key);
			} else if (!overwrite) {
				return;
			}
			node.SetAttribute(valueName, value);
			doc.Save(file);
		}
	}
}
