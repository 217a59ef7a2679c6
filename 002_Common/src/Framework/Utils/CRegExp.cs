/*
 * Null counts as empty and fails both checks; IsEmail needs at least one dot after the @.
 */
using System.Text.RegularExpressions;

namespace Zalmetec.Framework.Utils {
	public class CRegExp {
		public static bool IsLetter(string text) {
			return Regex.IsMatch(text ?? string.Empty, "^[A-Za-z]+$");
		}

		public static bool IsEmail(string text) {
			return Regex.IsMatch(text ?? string.Empty, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
		}
	}
}
