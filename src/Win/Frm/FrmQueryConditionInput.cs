/*
 * Dialog that turns user input into a QueryCondition data set holding one Name/Value table. The
 * table is built either from the filled rows of a condition grid or from every plain input
 * control. QueryCondition stays null until a builder succeeds and returns to null on a failed
 * check or on Cancel, so callers can read null as no query.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件输入窗体：条件表格与一般输入，确定后 QueryCondition 为查询条件。
	/// </summary>
	public class FrmQueryConditionInput : FrmBase
	{
		public FrmQueryConditionInput()
		{
			OkButton = new Button();
			OkButton.Text = "确定";
			DefaultButton = new Button();
			DefaultButton.Text = "默认";
			DefaultButton.Left = 85;
			CancelOperationButton = new Button();
			CancelOperationButton.Text = "取消";
			CancelOperationButton.Left = 170;
			CancelOperationButton.Click += new EventHandler(CancelOperationButton_Click);
			Panel panelButton = new Panel();
			panelButton.Dock = DockStyle.Bottom;
			panelButton.Height = 40;
			// The buttons sit at x 0, 85 and 170. The panel is added after panelInput moves to the
			// front, so it docks first at the bottom and the inputs fill the rest.
			panelButton.Controls.AddRange(new Control[] { OkButton, DefaultButton, CancelOperationButton });
			panelInput.Dock = DockStyle.Fill;
			panelInput.BringToFront();
			Controls.Add(panelButton);
			StartPosition = FormStartPosition.CenterParent;
		}

		#region 属性
		protected Button OkButton { get; private set; }

		protected Button DefaultButton { get; private set; }

		protected Button CancelOperationButton { get; private set; }

		//条件表格控件名
		public string QcInputGridName { get; set; } = "QcInputGrid";

		//确定之前为 null
		public DataSet QueryCondition { get; set; }
		#endregion

		#region 处理函数
		/// <summary>
		/// 条件表格中已填的行生成 "QueryCondition" 表 (Name 为字段)；值与类型不符时提示并返回 false。
		/// </summary>
		public bool CreateGridQueryCondition()
		{
			GridInput Grid = (GridInput)FindControl(QcInputGridName);
			// EndEdit commits any cell still being edited so that its value is read.
			Grid.EndEdit();
			DataTable Table = new CreatorQueryConditionTable().Creator();
			for (int i = 0; i < Grid.Rows.Count; i++)
			{
				string Value = Grid.GetValue(i);
				// Empty rows are skipped, so an all-empty grid still succeeds with an empty
				// condition table.
				if (Value == "")
					continue;
				DataRow Style = (DataRow)Grid.Rows[i].Tag;
				string DataType = Style["DataType"].ToString();
				decimal Number;
				DateTime Date;
				// && binds tighter than ||, so type 1 or 2 must parse as a decimal, type 3 must
				// parse as a date, and other types are not checked. For example, "12a" with type 1
				// fails.
				if ((DataType == "1" || DataType == "2") && !decimal.TryParse(Value, out Number) || DataType == "3" && !DateTime.TryParse(Value, out Date))
				{
					MessageWindow.Show(Style["Caption"].ToString() + "的值不正确！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					QueryCondition = null;
					return false;
				}
				Table.Rows.Add(Style["FieldsName"].ToString(), Value);
			}
			QueryCondition = new DataSet();
			QueryCondition.Tables.Add(Table);
			return true;
		}

		/// <summary>
		/// QueryCondition 成为新数据集，其 "QueryCondition" 表为一般输入的值；必填为空时提示并返回 false。
		/// </summary>
		public bool CreateQueryConditionString()
		{
			if (!InputDataValidity())
			{
				QueryCondition = null;
				return false;
			}
			DataTable Table = new CreatorQueryConditionTable().Creator();
			foreach (Control Input in InputControls)
				Table.Rows.Add(Input.Name, GetControlValue(Input));
			QueryCondition = new DataSet();
			QueryCondition.Tables.Add(Table);
			return true;
		}

		/// <summary>
		/// 恢复一般输入与条件表格。
		/// </summary>
		public void InputControlResume()
		{
			InputResume();
			((GridInput)FindControl(QcInputGridName)).GridResume();
		}

		private void CancelOperationButton_Click(object sender, EventArgs e)
		{
			QueryCondition = null;
			Close();
		}
		#endregion
	}
}
