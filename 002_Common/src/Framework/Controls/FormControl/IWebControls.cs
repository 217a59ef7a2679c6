namespace Zalmetec.Framework.Controls.FormControl {
	/// <summary>
	/// 表单控件：ID 的第一个 "_" 后为字段名
	/// </summary>
	public interface IWebControls {
		string ControlValue { get; set; }
		string ControlType { get; }
	}
}
