/*
 * Doubles single quotes for SQL string literals and builds MD5 tokens that RegisterKey compares.
 */
using System.Security.Cryptography;
using System.Text;

namespace Zalmetec.Framework.Utils {
	public class CText {
		/// <summary>
		/// SQL 字符串转义
		/// </summary>
		public static string SqlEncode(string text) {
			return (text ?? string.Empty).Replace("'", "''");
		}

		/// <summary>
		/// MD5 密钥，32 位大写
		/// </summary>
		public static string GenerateToken(string text) {
			StringBuilder token = new StringBuilder();
			// X2 writes each of the 16 hash bytes as two uppercase hex digits; null text throws in
			// GetBytes.
			foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))) token.Append(b.ToString("X2"));
			return token.ToString();
		}
	}
}
