/*
 * Shared base for bill and plain input forms. OperationState drives the inputs: new clears and
 * opens them, edit locks only the key control, and view locks all of them. It also rewrites the
 * title suffix and raises OperationStateChange. QueryCondition holds one Name/Value row naming the
 * current record's key, and UpdateQueryData merges a saved row into QueryData by that key.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据与一般输入窗体的共同部分：工作状态、关键字条件、与列表共享的数据表。
	/// </summary>
	public class FrmInput : FrmBase
	{
		public FrmInput()
		{
			// Filled and brought to the front, the panel docks last and takes the space under the
			// title and toolbar.
			panelInput.Dock = DockStyle.Fill;
			panelInput.BringToFront();
		}

		#region 属性
		public string MainTableName { get; set; } = "BaseSetDataTable";

		//关键字段名
		public string QueryConditionObjectCode { get; set; } = "";

		public string ServerQueryOperationObjectCode { get; set; } = "";

		public string ServerInsertOperationObjectCode { get; set; } = "";

		public string ServerUpdateOperationObjectCode { get; set; } = "";

		public bool Copy { get; set; }

		//当前记录条件 (Name/Value 一行)
		public DataTable QueryCondition { get; set; }

		//列表的查询结果表，保存后在其中新增或修改该行
		public DataTable QueryData { get; set; }

		private int _OperationState;
		//工作状态：0 新增，1 修改，2 浏览
		public int OperationState
		{
			get { return _OperationState; }
			set
			{
				_OperationState = value;
				if (StateExplain)
				{
					int i = Text.IndexOf("---");
					// Text before the first "---" is kept, so "Staff---修改" set to 2 becomes
					// "Staff---浏览". While StateExplain is on, the value must be 0, 1 or 2, or the
					// array index throws.
					Text = (i < 0 ? Text : Text.Substring(0, i)) + "---" + new string[] { "新增", "修改", "浏览" }[value];
				}
				// Before load there are no inputs, and the state is then applied by
				// OnInputControlsCreated.
				if (InputControls.Count > 0)
					ApplyOperationState();
				if (OperationStateChange != null)
					OperationStateChange(this, EventArgs.Empty);
			}
		}

		public event EventHandler OperationStateChange;
		#endregion

		#region 处理函数
		protected override void OnInputControlsCreated()
		{
			ApplyOperationState();
		}

		/// <summary>
		/// 新增清空并开放输入，修改开放关键字以外的输入，浏览全部只读。
		/// </summary>
		protected void ApplyOperationState()
		{
			if (OperationState == 0)
				InputResume();
			SetInputReadOnly(OperationState == 2, OperationState == 1 ? QueryConditionObjectCode : null);
		}

		/// <summary>
		/// 关键字值写入 QueryCondition，没有时建立。
		/// </summary>
		protected void SetQueryConditionValue(string Value)
		{
			if (QueryCondition == null)
				QueryCondition = new CreatorQueryConditionTable().Creator();
			if (QueryCondition.Rows.Count == 0)
				QueryCondition.Rows.Add();
			// Name is rewritten on each call, so it follows the current QueryConditionObjectCode.
			QueryCondition.Rows[0]["Name"] = QueryConditionObjectCode;
			QueryCondition.Rows[0]["Value"] = Value;
		}

		/// <summary>
		/// QueryData 中关键字相同的行按表的首行修改，没有则新增。
		/// </summary>
		public void UpdateQueryData(DataTable Table)
		{
			if (QueryData == null || Table.Rows.Count == 0)
				return;
			DataRow Source = Table.Rows[0];
			DataRow Target = FindQueryDataRow(Source[QueryConditionObjectCode].ToString());
			bool IsNew = Target == null;
			// An existing row is edited between BeginEdit and EndEdit so RowChanged fires once
			// with Change, while a new row fires Add on Rows.Add. Only the columns both tables
			// share are copied.
			if (IsNew)
				Target = QueryData.NewRow();
			else
				Target.BeginEdit();
			foreach (DataColumn Column in QueryData.Columns)
			{
				if (Table.Columns.Contains(Column.ColumnName))
					Target[Column] = Source[Column.ColumnName];
			}
			if (IsNew)
				QueryData.Rows.Add(Target);
			else
				Target.EndEdit();
		}

		/// <summary>
		/// QueryData 中关键字为 Key 的行。
		/// </summary>
		protected DataRow FindQueryDataRow(string Key)
		{
			foreach (DataRow Row in QueryData.Rows)
			{
				if (Row[QueryConditionObjectCode].ToString().Trim() == Key.Trim())
					return Row;
			}
			return null;
		}
		#endregion
	}
}
