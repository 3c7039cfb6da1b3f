/*
 * Holds the layout data read from Styles.xml and lets forms select rows from it by a code column.
 * It also keeps a query grid in step with its result table. To do so it finds the grid row whose
 * key cell matches a changed or deleted data row, with the key column named by the first row of a
 * Name/Value condition table.
 */
using System;
using System.Data;
using System.IO;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公用处理：界面布局数据 (Styles.xml) 与表格行的更新。
	/// </summary>
	public class CommonProcess
	{
		#region 布局数据
		private static DataSet _StylesData;

		/// <summary>
		/// 程序目录下的 Styles.xml，首次使用时读入。
		/// </summary>
		public static DataSet StylesData
		{
			get
			{
				// The data is loaded on first access and cached for the life of the process, so
				// later edits to Styles.xml are not seen.
				if (_StylesData == null)
				{
					_StylesData = new DataSet();
					_StylesData.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles.xml"));
				}
				return _StylesData;
			}
		}

		/// <summary>
		/// 某表中编码列等于 Code 的行。
		/// </summary>
		public static DataRow[] StylesRows(string TableName, string CodeColumn, string Code)
		{
			// Single quotes are doubled so a code such as a'b stays one literal in the Select
			// filter. TableName must name a table in the layout data, since a missing name gives
			// null here.
			return StylesData.Tables[TableName].Select(CodeColumn + " = '" + Code.Replace("'", "''") + "'");
		}
		#endregion

		#region 表格处理
		/// <summary>
		/// 载入表格的列风格 (GridStyles 中 GridCode 对应的行)。
		/// </summary>
		public void GridStylesInitialize(string GridCode, GridQuery Grid)
		{
			Grid.Styles = StylesRows("GridStyles", "GridCode", GridCode);
		}

		/// <summary>
		/// 找到关键列 (条件的 Name) 中为变更行关键值的表格行，并重写其单元格。
		/// </summary>
		public void UpdateQueryGridRow(GridQuery Grid, DataTable QueryCondition, DataRowChangeEventArgs e)
		{
			int Row = QueryGridRowIndex(Grid, QueryCondition, e);
			if (Row >= 0)
				Grid.SetRowData(Row, e.Row);
		}

		/// <summary>
		/// 删除关键列中为被删除行关键值的表格行。
		/// </summary>
		public void DeleteQueryGridRow(GridQuery Grid, DataTable QueryCondition, DataRowChangeEventArgs e)
		{
			int Row = QueryGridRowIndex(Grid, QueryCondition, e);
			if (Row >= 0)
				Grid.Rows.Remove(Row);
		}

		//关键列中为该行关键值的表格行，没有时为 -1
		private int QueryGridRowIndex(GridQuery Grid, DataTable QueryCondition, DataRowChangeEventArgs e)
		{
			if (QueryCondition == null || QueryCondition.Rows.Count == 0)
				return -1;
			string KeyName = QueryCondition.Rows[0]["Name"].ToString();
			if (!e.Row.Table.Columns.Contains(KeyName))
				return -1;
			string KeyValue = e.Row[KeyName].ToString().Trim();
			// Scanning starts below the fixed header rows and compares trimmed text, so "A01 "
			// matches "A01".
			for (int i = Grid.Rows.Fixed; i < Grid.Rows.Count; i++)
			{
				if (Convert.ToString(Grid[i, KeyName]).Trim() == KeyValue)
					return i;
			}
			return -1;
		}
		#endregion
	}
}
