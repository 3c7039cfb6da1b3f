/*
 * Shows query results in a grid whose columns come from style rows. StylesInitialize rebuilds the
 * columns from Styles, and AddColumns appends more columns from another table. DataInitialize
 * fills one grid row per data row through SetRowData. Colmns maps each grid column's Name to its
 * parsed ColumnStyle, and SetRowData looks that entry up for every non-fixed column. So any column
 * that will be filled must have been added through AddColumn first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 表格列风格。DataType：0 文本，1、2 数字，3 日期。
	/// </summary>
	public class ColumnStyle
	{
		public string Caption { get; set; }
		public string FieldsName { get; set; }
		public int DataType { get; set; }
		public int Width { get; set; }
	}

	/// <summary>
	/// 查询表格：一行固定标题行、一列固定列，按列风格由数据表填充。
	/// </summary>
	public class GridQuery : C1FlexGrid
	{
		public GridQuery()
		{
			Colmns = new Dictionary<string, ColumnStyle>();
			Styles = new DataRow[0];
			Cols[0].Width = 20;
		}

		#region 属性
		public Dictionary<string, ColumnStyle> Colmns { get; private set; }

		//GridStylesInitialize 载入的列风格行
		public DataRow[] Styles { get; set; }

		//列是否已被动态标题改变
		public bool IFColsChanged { get; set; }

		//填充后写入记录数的控件名
		public string ShowSheetObjName { get; set; } = "";

		public string SumLabel { get; set; } = "";

		//数字为零时显示为空
		public bool ZeroClear { get; set; }

		public int DataRowHeigth { get; set; } = 20;
		#endregion

		#region 列与数据
		/// <summary>
		/// 按载入的风格重建列与标题，并清空数据行。
		/// </summary>
		public void StylesInitialize()
		{
			Colmns.Clear();
			// Cutting both counts back to the fixed ones drops all earlier columns and data rows
			// but keeps the title row and the first column.
			Cols.Count = Cols.Fixed;
			Rows.Count = Rows.Fixed;
			foreach (DataRow Style in Styles)
				AddColumn(Style);
			IFColsChanged = false;
		}

		/// <summary>
		/// 加入 GridTitleDynamic 表给出的列。
		/// </summary>
		public void AddColumns(DataTable Table)
		{
			foreach (DataRow Style in Table.Rows)
				AddColumn(Style);
			IFColsChanged = true;
		}

		private void AddColumn(DataRow Style)
		{
			ColumnStyle ColStyle = new ColumnStyle();
			ColStyle.Caption = Style["Caption"].ToString();
			ColStyle.FieldsName = Style["FieldsName"].ToString();
			ColStyle.DataType = Convert.ToInt32(Style["DataType"]);
			ColStyle.Width = Convert.ToInt32(Style["Width"]);
			string Name = Style["Name"].ToString();
			// A Name already in Colmns is overwritten there but still gets another grid column,
			// and both columns then look up the later style.
			Colmns[Name] = ColStyle;
			Cols.Count = Cols.Count + 1;
			int Col = Cols.Count - 1;
			Cols[Col].Name = Name;
			Cols[Col].Width = ColStyle.Width;
			this[0, Col] = ColStyle.Caption;
		}

		/// <summary>
		/// 每个数据行填一行表格，并把行数写入 ShowSheetObjName 指定的控件。
		/// </summary>
		public void DataInitialize(DataTable Table)
		{
			// Cutting back to the fixed rows first discards every old data row, so the rows added
			// next start with empty cells instead of the previous result's values.
			Rows.Count = Rows.Fixed;
			Rows.Count = Rows.Fixed + Table.Rows.Count;
			for (int i = 0; i < Table.Rows.Count; i++)
			{
				Rows[Rows.Fixed + i].Height = DataRowHeigth;
				SetRowData(Rows.Fixed + i, Table.Rows[i]);
			}
			if (ShowSheetObjName != "" && FindForm() != null)
			{
				Control Sheet = CommonFunction.FindControl(FindForm(), ShowSheetObjName);
				if (Sheet != null)
					Sheet.Text = Table.Rows.Count.ToString();
			}
		}

		/// <summary>
		/// 按列风格把数据行写入表格行：文本去尾空格，数字在 ZeroClear 时零显示为空，其余原样。
		/// </summary>
		public void SetRowData(int Row, DataRow Data)
		{
			for (int i = Cols.Fixed; i < Cols.Count; i++)
			{
				// Every non-fixed column must have a Colmns entry under its Name; otherwise this
				// lookup throws.
				ColumnStyle Style = Colmns[Cols[i].Name];
				if (!Data.Table.Columns.Contains(Style.FieldsName))
					continue;
				object Value = Data[Style.FieldsName];
				decimal Number;
				// Example: with ZeroClear on, a type-1 value "0.00" parses as 0 and the cell is
				// left empty. Type 3 and unknown codes are stored unchanged, and a DBNull text
				// value becomes "".
				if (Style.DataType == 0)
					Value = Value.ToString().TrimEnd();
				else if ((Style.DataType == 1 || Style.DataType == 2) && ZeroClear && decimal.TryParse(Value.ToString(), out Number) && Number == 0)
					Value = null;
				this[Row, i] = Value;
			}
		}
		#endregion
	}
}
