/*
 * Radio list exposing its selected value as ControlValue, with ControlType fixed to empty.
 */
using System.Web.UI.WebControls;

namespace Zalmetec.Framework.Controls.FormControl {
	public class CRadioButtonList : RadioButtonList, IWebControls {
		public string ControlValue {
			get { return SelectedValue; }
			set { SelectedValue = value; }
		}

		public string ControlType {
			get { return string.Empty; }
		}
	}
}
