/*
 * Resolves site-relative paths to physical ones and wraps file and directory operations on them.
 * FullPath walks the path from the mapped site directory one segment at a time. At each step it
 * swaps in an existing entry whose name differs only in case. All methods except FileName resolve
 * their paths through FullPath first.
 */
using System;
using System.IO;
using System.Text;
using System.Web;

namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// 文件操作。路径相对于当前网站的根目录，不存在的一段按不分大小写查找；绝对路径原样使用。
	/// 复制、移动、删除不存在的文件或目录时什么也不做。
	/// </summary>
	public class CFile {
		public static string FullPath(string path) {
			// "Files\\Appsettings" becomes "Files/Appsettings"; a leading slash makes the path
			// rooted, so "/Files/a" is returned without resolving.
			path = path.Replace('\\', '/');
			while (path.Contains("//")) path = path.Replace("//", "/");
			if (Path.IsPathRooted(path)) return path;
			string full = HttpContext.Current.Server.MapPath(CAppSettings.SitePath);
			foreach (string part in path.Split('/')) {
				if (part.Length == 0) continue;
				string next = Path.Combine(full, part);
				// Entries are scanned only when the exact segment is missing and the current
				// directory exists. With several case-insensitive matches the last one enumerated
				// wins; with none, the segment is kept as written and the result may not exist.
				if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(full)) {
					foreach (string entry in Directory.GetFileSystemEntries(full)) {
						if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) next = entry;
					}
				}
				full = next;
			}
			return full;
		}

		public static bool FileExists(string path) {
			return File.Exists(FullPath(path));
		}

		public static string FileRead(string path, Encoding encoding) {
			string file = FullPath(path);
			return File.Exists(file) ? File.ReadAllText(file, encoding) : string.Empty;
		}

		public static void FileCreate(string path) {
			FileCreate(path, string.Empty, Encoding.UTF8);
		}

		public static void FileCreate(string path, string text, Encoding encoding) {
			string file = FullPath(path);
			// Creates missing parent directories first; an existing file is overwritten.
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text, encoding);
		}

		public static void FileCopy(string source, string target) {
			string from = FullPath(source), to = FullPath(target);
			if (!File.Exists(from)) return;
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(from, to, true);
		}

		public static void FileMove(string source, string target) {
			// Copies with overwrite, then deletes the source; a missing source makes both steps do
			// nothing.
			FileCopy(source, target);
			FileDelete(source);
		}

		public static void FileDelete(string path) {
			string file = FullPath(path);
			if (File.Exists(file)) File.Delete(file);
		}

		public static string FileName(string path) {
			return Path.GetFileName(path.Replace('\\', '/'));
		}

		/// <summary>
		/// 复制目录及其内容，"" 为网站根目录
		/// </summary>
		public static void DirectoryCopy(string source, string target) {
			Copy(FullPath(source), FullPath(target));
		}

		private static void Copy(string from, string to) {
			if (!Directory.Exists(from)) return;
			Directory.CreateDirectory(to);
			// Recurses into subdirectories, overwriting same-named files; target files absent from
			// the source are kept.
			foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
			foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		/// <summary>
		/// 删除空目录
		/// </summary>
		public static void DirectoryDelete(string path) {
			string dir = FullPath(path);
			// Non-recursive Directory.Delete throws IOException when the directory is not empty.
			if (Directory.Exists(dir)) Directory.Delete(dir);
		}

		public static void DirectoryDeleteAll(string path) {
			string dir = FullPath(path);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}

		/// <summary>
		/// 删除目录下的文件，保留目录
		/// </summary>
		public static void FileDeleteDirectoryFile(string path) {
			string dir = FullPath(path);
			if (!Directory.Exists(dir)) return;
			// Only top-level files go; subdirectories and their contents stay.
			foreach (string file in Directory.GetFiles(dir)) File.Delete(file);
		}
	}
}
