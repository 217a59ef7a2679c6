namespace Zalmetec.Framework.Utils {
	/// <summary>
	/// 所有页面的基类
	/// </summary>
	public class Origin : System.Web.UI.Page {
	}
}
