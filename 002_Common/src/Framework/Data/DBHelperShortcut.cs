/*
 * Builds SQL for common table operations and runs each statement on a new DBHelper. Table and
 * field names are wrapped in brackets, while where and order text is inserted as given. Values
 * given to SelectSql, Insert and Update are added to that DBHelper as @p0, @p1… parameters before
 * it runs the statement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace Zalmetec.Framework.Data {
	/// <summary>
	/// 常用的表操作
	/// </summary>
	public class DBHelperShortcut {
		/// <summary>
		/// Null or empty gives no clause, so the statement covers the whole table.
		/// </summary>
		private static string Where(string where) {
			return string.IsNullOrEmpty(where) ? string.Empty : " where " + where;
		}

		private static string Order(string order) {
			return string.IsNullOrEmpty(order) ? string.Empty : " order by " + order;
		}

		public static DataSet Select(string table) {
			return Select(table, null, null);
		}

		public static DataSet Select(string table, string where) {
			return Select(table, where, null);
		}

		public static DataSet Select(string table, string where, string order) {
			return new DBHelper().ExecuteDataSet("select * from [" + table + "]" + Where(where) + Order(order));
		}

		/// <summary>
		/// {0}、{1}… 为参数
		/// </summary>
		public static DataSet SelectSql(string sql, params object[] values) {
			DBHelper db = new DBHelper();
			int n = 0;
			// Each placeholder occurrence gets its own parameter, in order of appearance. For
			// example, "a={1} or b={0}" with values (x, y) becomes "a=@p0 or b=@p1" with @p0=y and
			// @p1=x. An index beyond values throws.
			sql = Regex.Replace(sql, @"\{(\d+)\}", delegate(Match m) {
				string name = "@p" + n++;
				db.ParameterAdd(name, values[int.Parse(m.Groups[1].Value)]);
				return name;
			});
			return db.ExecuteDataSet(sql);
		}

		/// <summary>
		/// 第一行的字段值，没有时为空
		/// </summary>
		public static string Row(string table, string field, string where) {
			return Row(table, field, where, null);
		}

		public static string Row(string table, string field, string where, string order) {
			DataTable dt = new DBHelper().ExecuteDataSet("select top 1 [" + field + "] from [" + table + "]" + Where(where) + Order(order)).Tables[0];
			// Takes the first column of the first row; a database null also gives "", since DBNull
			// converts to an empty string.
			return dt.Rows.Count == 0 ? string.Empty : dt.Rows[0][0].ToString();
		}

		public static bool Exists(string table, string where) {
			return Count(table, where) > 0;
		}

		public static int Count(string table, string where) {
			return Convert.ToInt32(new DBHelper().ExecuteDataSet("select count(*) from [" + table + "]" + Where(where)).Tables[0].Rows[0][0]);
		}

		public static int Insert(string table, IDictionary fields) {
			DBHelper db = new DBHelper();
			List<string> names = new List<string>(), values = new List<string>();
			foreach (DictionaryEntry field in fields) {
				names.Add("[" + field.Key + "]");
				// Names and parameters are added in the dictionary's enumeration order, so they
				// stay aligned: {Name, Age} gives "([Name],[Age]) values (@p0,@p1)".
				values.Add("@p" + values.Count);
				db.ParameterAdd(values[values.Count - 1], field.Value);
			}
			return db.ExecuteNonQuery("insert into [" + table + "] (" + string.Join(",", names.ToArray()) + ") values (" + string.Join(",", values.ToArray()) + ")");
		}

		public static int Update(string table, IDictionary fields, string where) {
			DBHelper db = new DBHelper();
			List<string> sets = new List<string>();
			foreach (DictionaryEntry field in fields) {
				// sets.Count is read after the Add, so the matching parameter name uses Count - 1.
				sets.Add("[" + field.Key + "]=@p" + sets.Count);
				db.ParameterAdd("@p" + (sets.Count - 1), field.Value);
			}
			return db.ExecuteNonQuery("update [" + table + "] set " + string.Join(",", sets.ToArray()) + Where(where));
		}

		/// <summary>
		/// A null or empty where removes every row of the table.
		/// </summary>
		public static int Delete(string table, string where) {
			return new DBHelper().ExecuteNonQuery("delete from [" + table + "]" + Where(where));
		}
	}
}
