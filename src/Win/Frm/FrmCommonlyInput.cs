/*
 * Input form with Save and Cancel buttons on a bottom panel. It exposes the base helpers for
 * checking, collecting and showing the main table's row, and copies the key control's text into
 * QueryCondition.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 一般输入窗体：输入控件下为保存、取消按钮。
	/// </summary>
	public class FrmCommonlyInput : FrmInput
	{
		public FrmCommonlyInput()
		{
			SaveButton = new Button();
			SaveButton.Text = "保存";
			CancelOperationButton = new Button();
			CancelOperationButton.Text = "取消";
			Panel panelButton = new Panel();
			panelButton.Dock = DockStyle.Bottom;
			panelButton.Height = 50;
			panelButton.Controls.Add(SaveButton);
			panelButton.Controls.Add(CancelOperationButton);
			Controls.Add(panelButton);
		}

		#region 属性
		protected Button SaveButton { get; private set; }

		protected Button CancelOperationButton { get; private set; }

		private bool _IsAllowOperation = true;
		//为 false 时输入与保存均不可用
		public bool IsAllowOperation
		{
			get { return _IsAllowOperation; }
			// Inputs exist only after load, so before then this setter changes only the Save
			// button. A later OperationState change can re-enable check boxes and combo boxes
			// through SetInputReadOnly.
			set
			{
				_IsAllowOperation = value;
				SaveButton.Enabled = value;
				foreach (Control Input in InputControls)
					Input.Enabled = value;
			}
		}
		#endregion

		#region 处理函数
		public bool CommonlyInputDataValidity()
		{
			return InputDataValidity();
		}

		public void CommonlyInputGetData(DataSet InDataSet)
		{
			// InDataSet must not already hold a table named MainTableName, or Tables.Add throws.
			InDataSet.Tables.Add(GetInputData(MainTableName));
		}

		public void CommonlyInputBrowseData(DataSet BillData)
		{
			BrowseData(BillData.Tables[MainTableName]);
		}

		/// <summary>
		/// 关键字控件的值写入 QueryCondition。
		/// </summary>
		public void UpdateQueryCondition()
		{
			// The control named by QueryConditionObjectCode must exist on the form.
			SetQueryConditionValue(FindControl(QueryConditionObjectCode).Text.Trim());
		}
		#endregion
	}
}
