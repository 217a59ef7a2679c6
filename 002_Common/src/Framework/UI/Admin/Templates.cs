namespace Zalmetec.Framework.UI.Admin {
	/// <summary>
	/// 模板管理
	/// </summary>
	public class Templates : Kernel {
	}
}
