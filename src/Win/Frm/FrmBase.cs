/*
 * Base form that builds its input area at load time from the InputControlsStyles rows whose
 * StylesCode equals InputControlsStylesCode, placing each control and its caption by the row's
 * coordinates. Text boxes, check boxes and combo boxes go into InputControls with their layout row
 * in Tag, and every value helper here works only on that list. Labels, buttons and grids are
 * placed but not listed. Check-box, combo-box and button events are forwarded through the form's
 * own events, and derived forms hook in through OnInputControlsCreated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 所有窗体的基类：工具栏、标题条、按布局数据建立的输入控件。
	/// 控件与同名数据列之间的值：MyInputText.Text，InputCheckBox "1"/"0"，InputComboBox.Value。
	/// </summary>
	public class FrmBase : Form
	{
		public FrmBase()
		{
			imageListBase = new ImageList();
			toolBarBase = new ToolBar();
			toolBarBase.ImageList = imageListBase;
			toolBarBase.Appearance = ToolBarAppearance.Flat;
			toolBarBase.ButtonSize = new Size(48, 40);
			TitleBar = new Label();
			TitleBar.Dock = DockStyle.Top;
			TitleBar.Height = 32;
			TitleBar.TextAlign = ContentAlignment.MiddleCenter;
			TitleBar.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
			panelInput = new Panel();
			panelInput.Dock = DockStyle.Top;
			//后加入者先停靠：工具栏在最上，其下为标题条、布局面板
			Controls.Add(panelInput);
			Controls.Add(TitleBar);
			Controls.Add(toolBarBase);
			InputControls = new List<Control>();
			KeyPreview = true;
		}

		#region 属性
		protected ImageList imageListBase { get; private set; }

		protected ToolBar toolBarBase { get; private set; }

		protected Label TitleBar { get; private set; }

		//布局控件所在面板
		protected Panel panelInput { get; private set; }

		//布局编码 (InputControlsStyles 的 StylesCode)
		public string InputControlsStylesCode { get; set; } = "";

		//标题 "---" 之后是否写出工作状态
		public bool StateExplain { get; set; } = true;

		//取值与赋值的输入控件 (MyInputText、InputCheckBox、InputComboBox)，Tag 为其布局行
		protected List<Control> InputControls { get; private set; }
		#endregion

		#region 事件
		public event EventHandler InputCheckBoxCheckedChanged;

		public event EventHandler InputComboBoxSelectedIndexChanged;

		//布局按钮点击，sender 为按钮
		public event EventHandler ButtonClick;
		#endregion

		#region 布局
		protected override void OnLoad(EventArgs e)
		{
			// The toolbar is shown only when buttons were added to it before load.
			toolBarBase.Visible = toolBarBase.Buttons.Count > 0;
			BuildInputControls();
			OnInputControlsCreated();
			// Building before base.OnLoad means Load handlers already find the inputs and can set
			// values in them.
			base.OnLoad(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			TitleBar.Text = Text;
			base.OnTextChanged(e);
		}

		/// <summary>
		/// 输入控件建立之后、Load 事件之前。
		/// </summary>
		protected virtual void OnInputControlsCreated()
		{
		}

		private void BuildInputControls()
		{
			// Bottom tracks the lowest edge of any placed control so the panel can be sized to
			// fit.
			int Bottom = 0;
			foreach (DataRow Style in CommonProcess.StylesRows("InputControlsStyles", "StylesCode", InputControlsStylesCode))
			{
				string Type = Style["Type"].ToString();
				Control Input = CreateInputControl(Type, Style);
				Input.Name = Style["Name"].ToString();
				Input.Location = new Point(Convert.ToInt32(Style["Left"]), Convert.ToInt32(Style["Top"]));
				Input.Width = Convert.ToInt32(Style["Width"]);
				Input.Tag = Style;
				if (Type != "Button" && Style["Caption"].ToString() != "")
				{
					Label Caption = new Label();
					Caption.Text = Style["Caption"].ToString();
					Caption.TextAlign = ContentAlignment.MiddleRight;
					// The caption sits left of its control with a 5-pixel gap: for Left 120 the
					// label spans x 25 to 115, at the control's top and 22 pixels high.
					Caption.Bounds = new Rectangle(Input.Left - 95, Input.Top, 90, 22);
					panelInput.Controls.Add(Caption);
				}
				panelInput.Controls.Add(Input);
				Bottom = Math.Max(Bottom, Input.Bottom);
			}
			// A top-docked panel takes the content height plus 8. A filled panel instead grows the
			// whole form by the shortfall, for example a client height of 200 with Bottom 250 adds
			// 58.
			if (panelInput.Dock == DockStyle.Top)
				panelInput.Height = Bottom + 8;
			else if (panelInput.ClientSize.Height < Bottom + 8)
				ClientSize = new Size(ClientSize.Width, ClientSize.Height + Bottom + 8 - panelInput.ClientSize.Height);
		}

		private Control CreateInputControl(string Type, DataRow Style)
		{
			// The three value controls are appended to InputControls and returned by the final
			// line as the last element. The other types return at once and never join the list, so
			// no value, read-only or validity helper touches them.
			switch (Type)
			{
				case "MyInputText":
					InputControls.Add(new MyInputText());
					break;
				case "InputCheckBox":
					InputCheckBox CheckBox = new InputCheckBox();
					// The handler tests the event when it fires, so subscribers added after load
					// still receive it.
					CheckBox.CheckedChanged += delegate(object sender, EventArgs e) { if (InputCheckBoxCheckedChanged != null) InputCheckBoxCheckedChanged(sender, e); };
					InputControls.Add(CheckBox);
					break;
				case "InputComboBox":
					InputComboBox ComboBox = new InputComboBox();
					// Source names a layout table whose first column holds stored values and whose
					// second holds shown text.
					DataTable Source = CommonProcess.StylesData.Tables[Style["Source"].ToString()];
					ComboBox.DisplayMember = Source.Columns[1].ColumnName;
					ComboBox.ValueMember = Source.Columns[0].ColumnName;
					ComboBox.DataSource = new DataView(Source);
					ComboBox.SelectedIndexChanged += delegate(object sender, EventArgs e) { if (InputComboBoxSelectedIndexChanged != null) InputComboBoxSelectedIndexChanged(sender, e); };
					InputControls.Add(ComboBox);
					break;
				case "HLabel":
					return new HLabel();
				case "Button":
					Button Button = new Button();
					Button.Text = Style["Caption"].ToString();
					Button.Click += delegate(object sender, EventArgs e) { if (ButtonClick != null) ButtonClick(sender, e); };
					return Button;
				case "GridInput":
					GridInput Grid = new GridInput();
					// The grid's columns come from GridStyles rows whose GridCode equals this
					// form's layout code.
					Grid.GridInitialize(CommonProcess.StylesRows("GridStyles", "GridCode", InputControlsStylesCode));
					return Grid;
			}
			return InputControls[InputControls.Count - 1];
		}
		#endregion

		#region 控件取值
		public Control FindControl(string Name)
		{
			return CommonFunction.FindControl(this, Name);
		}

		protected string GetControlValue(Control Input)
		{
			if (Input is InputCheckBox)
				return ((InputCheckBox)Input).Checked ? "1" : "0";
			if (Input is InputComboBox)
				return ((InputComboBox)Input).Value;
			return Input.Text;
		}

		protected void SetControlValue(Control Input, object Value)
		{
			// Convert.ToString turns null and DBNull into an empty string, so a missing value
			// clears the control. Only exactly "1" after trimming checks a box.
			string Text = Convert.ToString(Value).Trim();
			if (Input is InputCheckBox)
				((InputCheckBox)Input).Checked = Text == "1";
			else if (Input is InputComboBox)
				((InputComboBox)Input).Value = Text;
			else
				Input.Text = Text;
		}

		/// <summary>
		/// 清空输入控件。
		/// </summary>
		protected void InputResume()
		{
			foreach (Control Input in InputControls)
			{
				// Combo boxes lose their selection instead of being given an empty value.
				if (Input is InputComboBox)
					((InputComboBox)Input).SelectedIndex = -1;
				else
					SetControlValue(Input, "");
			}
		}

		/// <summary>
		/// 设置只读，KeyName 为 null 以外时该控件另设为只读。
		/// </summary>
		protected void SetInputReadOnly(bool ReadOnly, string KeyName)
		{
			foreach (Control Input in InputControls)
			{
				// Text controls stay enabled and only become read-only, while the other controls
				// are disabled instead. A null KeyName matches no control.
				bool Locked = ReadOnly || Input.Name == KeyName;
				if (Input is MyInputText)
					((MyInputText)Input).ReadOnly = Locked;
				else
					Input.Enabled = !Locked;
			}
		}

		/// <summary>
		/// 必填 (Required 为 1) 的控件为空时提示并返回 false。
		/// </summary>
		protected bool InputDataValidity()
		{
			foreach (Control Input in InputControls)
			{
				DataRow Style = (DataRow)Input.Tag;
				// Every input control's layout row needs Required and Caption columns. Checking
				// stops at the first empty required control in layout order, and that control gets
				// the focus.
				if (Style["Required"].ToString() == "1" && GetControlValue(Input).Trim() == "")
				{
					MessageWindow.Show(Style["Caption"].ToString() + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					Input.Select();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 由输入控件生成一行数据的表。
		/// </summary>
		protected DataTable GetInputData(string TableName)
		{
			DataTable Table = new DataTable(TableName);
			foreach (Control Input in InputControls)
				Table.Columns.Add(Input.Name);
			DataRow Row = Table.NewRow();
			foreach (Control Input in InputControls)
				Row[Input.Name] = GetControlValue(Input);
			Table.Rows.Add(Row);
			return Table;
		}

		/// <summary>
		/// 把表的首行写入同名输入控件。
		/// </summary>
		protected void BrowseData(DataTable Table)
		{
			if (Table == null || Table.Rows.Count == 0)
				return;
			foreach (Control Input in InputControls)
			{
				// Only the first row is used, and controls without a column of their name keep
				// their current value.
				if (Table.Columns.Contains(Input.Name))
					SetControlValue(Input, Table.Rows[0][Input.Name]);
			}
		}
		#endregion
	}
}
