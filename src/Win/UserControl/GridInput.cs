/*
 * A DataGridView with one row per query condition: a read-only caption column and an editable
 * value column, and each row's Tag holds the style row it was built from. GridInitialize builds
 * the rows, GridResume blanks every value, and GetValue reads one value back trimmed.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 查询条件输入表格：每个条件字段一行 (标题、值)，行的 Tag 为其列风格行。
	/// </summary>
	public class GridInput : DataGridView
	{
		public GridInput()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			RowHeadersVisible = false;
			Height = 160;
			Columns.Add("Caption", "条件");
			Columns.Add("Value", "值");
			Columns[0].ReadOnly = true;
			Columns[0].Width = 100;
			Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}

		/// <summary>
		/// 按列风格建立条件行。
		/// </summary>
		public void GridInitialize(DataRow[] Styles)
		{
			Rows.Clear();
			foreach (DataRow Style in Styles)
			{
				int i = Rows.Add(Style["Caption"].ToString(), "");
				Rows[i].Tag = Style;
			}
		}

		/// <summary>
		/// 清空所有条件值。
		/// </summary>
		public void GridResume()
		{
			EndEdit();
			foreach (DataGridViewRow Row in Rows)
				Row.Cells[1].Value = "";
		}

		/// <summary>
		/// 第 i 行的条件值。
		/// </summary>
		public string GetValue(int i)
		{
			// Convert.ToString turns a null cell into "", so a value the user never typed reads as
			// empty.
			return Convert.ToString(Rows[i].Cells[1].Value).Trim();
		}
	}
}
