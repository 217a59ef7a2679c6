/*
 * Replaces two kinds of markers in a template text. {$name} becomes the value given to SetValue,
 * and {/name args} becomes the result of the function registered under that name in Functions. A
 * function reports wrong argument counts through CheckArgCount, which stores a message that
 * Evaluate outputs when the function returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zalmetec.Framework.Template {
	public delegate object TemplateFunction(object[] args);

	/// <summary>
	/// 模板：{$name} 输出值，{/name 'arg', 'arg'} 调用函数
	/// </summary>
	public class TemplateManager {
		private readonly Dictionary<string, TemplateFunction> functions = new Dictionary<string, TemplateFunction>();
		private readonly Hashtable values = new Hashtable();
		private readonly string text;
		private string error;

		public TemplateManager(string text) {
			this.text = text;
		}

		public Dictionary<string, TemplateFunction> Functions {
			get { return functions; }
		}

		public void SetValue(string name, object value) {
			values[name] = value;
		}

		public string Process() {
			return Regex.Replace(text, @"\{\$(\w+)\}|\{/(\w+)([^}]*)\}", Evaluate);
		}

		private string Evaluate(Match m) {
			// A name that was never set outputs nothing, because Convert.ToString(null) is empty.
			if (m.Groups[1].Success) return Convert.ToString(values[m.Groups[1].Value]);
			TemplateFunction function;
			// An unregistered function name leaves the marker text in the output unchanged.
			if (!functions.TryGetValue(m.Groups[2].Value, out function)) return m.Value;
			List<object> args = new List<object>();
			// Every argument is passed as a string. Quoted arguments keep their inner text, commas
			// included, while unquoted ones are trimmed: " 'a, b', 3" gives ["a, b", "3"].
			foreach (Match arg in Regex.Matches(m.Groups[3].Value, @"'([^']*)'|[^',\s][^',]*")) {
				args.Add(arg.Groups[1].Success ? arg.Groups[1].Value : arg.Value.Trim());
			}
			// Cleared so a null result outputs only an error set during this call.
			error = null;
			object result = function(args.ToArray());
			return result == null ? error : result.ToString();
		}

		public bool CheckArgCount(int count, string name, object[] args) {
			return CheckArgCount(count, count, name, args);
		}

		/// <summary>
		/// 参数个数不对时为 false，输出中说明是哪个函数
		/// </summary>
		public bool CheckArgCount(int min, int max, string name, object[] args) {
			if (args.Length >= min && args.Length <= max) return true;
			error = "[ " + name + ": 参数个数错误 (" + args.Length + ") ]";
			return false;
		}
	}
}
