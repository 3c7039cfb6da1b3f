/*
 * Thin input controls: a combo box limited to picks from its list, whose Value reads the selected
 * value as text or "" when nothing is selected, plus plain check box and label subclasses.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 复选输入控件，值为 "1"/"0"。
	/// </summary>
	public class InputCheckBox : CheckBox
	{
	}

	/// <summary>
	/// 下拉输入控件，Value 为选中值，未选时为 ""。
	/// </summary>
	public class InputComboBox : ComboBox
	{
		public InputComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public string Value
		{
			get { return SelectedValue == null ? "" : SelectedValue.ToString(); }
			set { SelectedValue = value; }
		}
	}

	/// <summary>
	/// 显示标签。
	/// </summary>
	public class HLabel : Label
	{
	}
}
