/*
 * Text box whose ControlValue and ControlText both read and write Text; ControlType "Password"
 * switches it to password mode.
 */
using System.Web.UI.WebControls;

namespace Zalmetec.Framework.Controls.FormControl {
	public class CTextBox : TextBox, IWebControls {
		private string controlType = string.Empty;

		public string ControlValue {
			get { return Text; }
			set { Text = value; }
		}

		public string ControlText {
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// "Password" 为密码框
		/// </summary>
		public string ControlType {
			get { return controlType; }
			set {
				controlType = value;
				// Any other value leaves TextMode as it was, so an earlier password mode stays.
				if (value == "Password") TextMode = TextBoxMode.Password;
			}
		}
	}
}
