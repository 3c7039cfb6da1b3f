/*
 * Bill form that calls the service with a Name/Value key condition and keeps the list table
 * QueryData in step. Saving sends copies of the bill tables, then takes the key from the returned
 * main table into QueryCondition, or from the sent one when the server returns none, and merges
 * that row into QueryData. Paging and deletion only move QueryCondition to another row, so loading
 * that record is left to the caller.
 */
using System;
using System.Data;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据窗体：查询、浏览、保存、删除与翻页。
	/// </summary>
	public class FrmBill : FrmInput
	{
		/// <summary>
		/// 工作状态常量。
		/// </summary>
		public class DataRelation
		{
			public const int OperationStateNew = 0;
			public const int OperationStateEdit = 1;
			public const int OperationStateView = 2;
		}

		#region 属性
		//单据的布局编码
		public string InputTextStylesCode
		{
			get { return InputControlsStylesCode; }
			set { InputControlsStylesCode = value; }
		}

		public string ServerDelOperationObjectCode { get; set; } = "";

		//由输入控件生成的单据数据 (MainTableName 表一行)
		public DataSet GetBillData
		{
			get
			{
				DataSet BillData = new DataSet();
				BillData.Tables.Add(GetInputData(MainTableName));
				return BillData;
			}
		}
		#endregion

		#region 服务器操作
		public bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
		{
			// A copy is sent because a DataTable can belong to only one DataSet. With no condition
			// yet, an empty table is sent.
			DataTable Condition = QueryCondition == null ? new CreatorQueryConditionTable().Creator() : QueryCondition.Copy();
			return PublicServerOperation(ObjectCode, Condition, out OutDataSet);
		}

		public bool PublicServerOperation(string ObjectCode, DataTable Table, out DataSet OutDataSet)
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			// Table is added as it stands, so the caller must pass one that belongs to no other
			// DataSet.
			InDataSet.Tables.Add(Table);
			return StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet);
		}

		/// <summary>
		/// 保存成功后，保存的关键字成为 QueryCondition 的值，该行在 QueryData 中新增或修改。
		/// </summary>
		public bool SaveOperation(string ObjectCode, DataSet BillData, out DataSet OutDataSet)
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			foreach (DataTable Table in BillData.Tables)
				InDataSet.Tables.Add(Table.Copy());
			if (!StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
				return false;
			DataTable Saved = OutDataSet.Tables[MainTableName];
			if (Saved == null || Saved.Rows.Count == 0)
				Saved = BillData.Tables[MainTableName];
			// The saved table's first row must have a column named by QueryConditionObjectCode.
			SetQueryConditionValue(Saved.Rows[0][QueryConditionObjectCode].ToString());
			UpdateQueryData(Saved);
			return true;
		}

		/// <summary>
		/// 删除成功后，该行离开 QueryData，QueryCondition 移到下一行，没有行时为 null。
		/// </summary>
		public bool DeleteOperation(string ObjectCode, out DataSet OutDataSet)
		{
			if (!QueryOperation(ObjectCode, out OutDataSet))
				return false;
			// The index is found after the server succeeds, while QueryCondition still points at
			// the deleted key.
			int Index = CurrentIndex();
			if (Index >= 0)
				QueryData.Rows.RemoveAt(Index);
			if (QueryData == null || QueryData.Rows.Count == 0)
				QueryCondition = null;
			else
				MoveTo(Math.Min(Math.Max(Index, 0), QueryData.Rows.Count - 1));
			return true;
		}
		#endregion

		#region 浏览与翻页
		public void BillBrowseData(DataSet BillData)
		{
			BrowseData(BillData.Tables[MainTableName]);
		}

		public void BillInputControlResume()
		{
			InputResume();
		}

		public bool BillDataValidity()
		{
			return InputDataValidity();
		}

		public bool HeadPage()
		{
			return MoveTo(0);
		}

		public bool EndPage()
		{
			return QueryData != null && MoveTo(QueryData.Rows.Count - 1);
		}

		/// <summary>
		/// This moves to the previous row. It fails at the first row or when the current key is not
		/// in QueryData, and DownPage fails at the last row through MoveTo's bounds check.
		/// </summary>
		public bool TopPage()
		{
			int Index = CurrentIndex();
			return Index > 0 && MoveTo(Index - 1);
		}

		public bool DownPage()
		{
			int Index = CurrentIndex();
			return Index >= 0 && MoveTo(Index + 1);
		}

		//当前记录在 QueryData 中的行号，找不到时为 -1
		private int CurrentIndex()
		{
			if (QueryData == null || QueryCondition == null || QueryCondition.Rows.Count == 0)
				return -1;
			// Keys are matched after trimming, and the first matching row wins.
			DataRow Row = FindQueryDataRow(QueryCondition.Rows[0]["Value"].ToString());
			return Row == null ? -1 : QueryData.Rows.IndexOf(Row);
		}

		private bool MoveTo(int Index)
		{
			if (QueryData == null || Index < 0 || Index >= QueryData.Rows.Count)
				return false;
			SetQueryConditionValue(QueryData.Rows[Index][QueryConditionObjectCode].ToString());
			return true;
		}
		#endregion
	}
}
