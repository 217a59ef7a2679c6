/*
 * Template read as UTF-8 from a file, empty when the file is missing; subclasses override Init to
 * register functions and values.
 */
using System.Text;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.Template {
	/// <summary>
	/// 从文件读取的模板（UTF-8）
	/// </summary>
	public class TemplateProvider : TemplateManager {
		public TemplateProvider() : base(string.Empty) {
			Init();
		}

		public TemplateProvider(string filename) : base(CFile.FileRead(filename, Encoding.UTF8)) {
			Init();
		}

		protected virtual void Init() {
		}
	}
}
