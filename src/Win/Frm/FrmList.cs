/*
 * List window that queries with copies of every table in its QueryCondition data set. It deletes
 * the selected row through the service, and the result table's RowDeleting handler then drops the
 * grid row.
 */
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体：布局面板下为查询表格。
	/// </summary>
	public class FrmList : FrmGridList
	{
		#region 属性
		//查询条件：其中各表随查询发送
		public DataSet QueryCondition { get; set; }

		public string ServerDelOperationObjectCode { get; set; } = "";
		#endregion

		#region 查询与删除
		public void QueryOperation()
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			if (QueryCondition != null)
			{
				foreach (DataTable Table in QueryCondition.Tables)
					InDataSet.Tables.Add(Table.Copy());
			}
			ExecuteQuery(InDataSet);
		}

		/// <summary>
		/// 确认后把浏览行条件与附加表发往删除对象；成功后从表格与结果表中去掉该行。
		/// </summary>
		public void DeleteOperation(DataSet AddDataSet)
		{
			if (gridQuery1.Row < gridQuery1.Rows.Fixed)
				return;
			if (MessageWindow.Show("是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			UpdateBrowseRowQueryCondition();
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			InDataSet.Tables.Add(BrowseRowQueryCondition.Copy());
			// AddDataSet must not be null, and its tables are copied into the request after the
			// key condition.
			foreach (DataTable Table in AddDataSet.Tables)
				InDataSet.Tables.Add(Table.Copy());
			DataSet OutDataSet;
			if (!StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
			{
				MessageWindow.Show(OutDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			int Row = gridQuery1.Row;
			//表格行随结果表的 RowDeleting 去掉
			QueryReturnTable.Rows.RemoveAt(Row - gridQuery1.Rows.Fixed);
			// Reselecting the same index moves the selection to the row that slid up into place.
			gridQuery1.Row = Row;
		}
		#endregion
	}
}
