/*
 * Base for list windows: a query grid fills the space below the input panel, and ExecuteQuery
 * loads it from the table the service returns. Handlers on that table mirror later row edits,
 * additions and deletions into the grid. They find grid rows through BrowseRowQueryCondition,
 * whose Name is the key column and whose Value is the key of the selected row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体的共同部分：查询表格、浏览行条件、查询结果表。
	/// </summary>
	public class FrmGridList : FrmBase
	{
		public FrmGridList()
		{
			gridQuery1 = new GridQuery();
			gridQuery1.Dock = DockStyle.Fill;
			Controls.Add(gridQuery1);
			// BringToFront puts the grid first in the control order, so it docks last and fills
			// whatever the top-docked controls leave.
			gridQuery1.BringToFront();
			BrowseRowQueryCondition = new CreatorQueryConditionTable().Creator();
		}

		#region 属性
		protected GridQuery gridQuery1 { get; private set; }

		//浏览行条件：一行，Name 为 BrowseQueryConditionColmnsCode，Value 为当前行该列的值
		public DataTable BrowseRowQueryCondition { get; private set; }

		public string BrowseQueryConditionColmnsCode { get; set; } = "";

		public string ServerQueryOperationObjectCode { get; set; } = "";

		public string QueryReturnTableName { get; set; } = "BaseSetDataTable";

		public DataTable QueryReturnTable { get; set; }
		#endregion

		#region 处理函数
		/// <summary>
		/// 表格风格：列表的表格编码即其布局编码。
		/// </summary>
		protected override void OnInputControlsCreated()
		{
			// This replaces the base hook, and the grid code it uses is the form's layout code.
			new CommonProcess().GridStylesInitialize(InputControlsStylesCode, gridQuery1);
			gridQuery1.StylesInitialize();
		}

		/// <summary>
		/// 当前行的浏览条件；没有数据行时 Value 为空。
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			BrowseRowQueryCondition.Clear();
			string Value = "";
			// A row index below Rows.Fixed means only a header or nothing is selected, and Value
			// then stays empty.
			if (gridQuery1.Row >= gridQuery1.Rows.Fixed)
				Value = Convert.ToString(gridQuery1[gridQuery1.Row, BrowseQueryConditionColmnsCode]).Trim();
			BrowseRowQueryCondition.Rows.Add(BrowseQueryConditionColmnsCode, Value);
		}

		/// <summary>
		/// 发送请求并以返回表填充表格；表中新增、修改或删除的行随即显示在表格中。
		/// </summary>
		protected void ExecuteQuery(DataSet InDataSet)
		{
			DataSet OutDataSet;
			if (!StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
			{
				MessageWindow.Show(OutDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			QueryReturnTable = OutDataSet.Tables[QueryReturnTableName];
			// Handlers are attached to each newly returned table, and tables from earlier queries
			// keep theirs.
			QueryReturnTable.RowChanged += new DataRowChangeEventHandler(QueryReturnTable_RowChanged);
			QueryReturnTable.RowDeleting += new DataRowChangeEventHandler(QueryReturnTable_RowDeleting);
			if (gridQuery1.IFColsChanged)
				gridQuery1.StylesInitialize();
			gridQuery1.DataInitialize(QueryReturnTable);
		}

		private void QueryReturnTable_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change)
				new CommonProcess().UpdateQueryGridRow(gridQuery1, BrowseRowQueryCondition, e);
			else if (e.Action == DataRowAction.Add)
			{
				// An added row is appended as one more grid row with the data row height, and then
				// its cells are written.
				gridQuery1.Rows.Count = gridQuery1.Rows.Count + 1;
				gridQuery1.Rows[gridQuery1.Rows.Count - 1].Height = gridQuery1.DataRowHeigth;
				gridQuery1.SetRowData(gridQuery1.Rows.Count - 1, e.Row);
			}
		}

		private void QueryReturnTable_RowDeleting(object sender, DataRowChangeEventArgs e)
		{
			// RowDeleting fires before the row is removed, so its key can still be read to find
			// the grid row.
			new CommonProcess().DeleteQueryGridRow(gridQuery1, BrowseRowQueryCondition, e);
		}
		#endregion
	}
}
