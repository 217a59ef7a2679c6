/*
 * Reads a registry value as a string; any exception, including an unknown hive name or a path
 * without a slash, gives defaultValue.
 */
using System;
using Microsoft.Win32;

namespace Zalmetec.Framework.Utils {
	public class Tools {
		/// <summary>
		/// 读注册表的字符串值（path 的最后一段为值名），读不到时为 defaultValue
		/// </summary>
		public static string GetRegkeyStringValuer(string path, string hive, string defaultValue) {
			try {
				// For "SOFTWARE/App/Path" this opens subkey SOFTWARE\App and reads value Path;
				// hive must name a RegistryHive member such as LocalMachine.
				string name = path.Replace('\\', '/');
				using (RegistryKey root = RegistryKey.OpenBaseKey((RegistryHive)Enum.Parse(typeof(RegistryHive), hive), RegistryView.Default))
				using (RegistryKey key = root.OpenSubKey(name.Substring(0, name.LastIndexOf('/')).Replace('/', '\\'))) {
					if (key != null) return Convert.ToString(key.GetValue(name.Substring(name.LastIndexOf('/') + 1), defaultValue));
				}
			} catch {
			}
			return defaultValue;
		}
	}
}
