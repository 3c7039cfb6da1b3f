// Stand-in for the commercial grid control C1.Win.C1FlexGrid.C1FlexGrid, which no registry serves.
// Only the members the application uses: row/column collections, stored cells, current row/col,
// simple painting, mouse selection, wheel scrolling and plain (non-Ctrl) navigation keys.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A grid row: only its height.
	/// </summary>
	public class Row
	{
		private readonly C1FlexGrid grid;
		private int height = -1;

		internal Row(C1FlexGrid g)
		{
			grid = g;
		}

		// Pixels; -1 = default (20).
		public int Height
		{
			get { return height; }
			set
			{
				height = value;
				grid.Invalidate();
			}
		}
	}

	/// <summary>
	/// A grid column: its name and width.
	/// </summary>
	public class Column
	{
		private readonly C1FlexGrid grid;
		private int width = -1;

		internal Column(C1FlexGrid g)
		{
			grid = g;
		}

		public string Name { get; set; }

		// Pixels; -1 = default (90); 0 = hidden.
		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				grid.Invalidate();
			}
		}
	}

	/// <summary>
	/// The grid's rows; the first Fixed of them are fixed (title) rows.
	/// </summary>
	public class RowCollection
	{
		private readonly C1FlexGrid grid;
		internal readonly List<Row> Items = new List<Row>();
		private int fixedCount = 1;

		internal RowCollection(C1FlexGrid g)
		{
			grid = g;
		}

		#region 属性
		public int Count
		{
			get { return Items.Count; }
			set { grid.Redim(value, grid.Cols.Count); }
		}

		public int Fixed
		{
			get { return fixedCount; }
			set
			{
				fixedCount = Math.Max(0, value);
				grid.Sanitize();
			}
		}

		public Row this[int i]
		{
			get { return Items[i]; }
		}
		#endregion

		#region 方法
		// Takes out row index; the rows below it move up.
		public void Remove(int index)
		{
			grid.RemoveRow(index);
		}
		#endregion

		#region 内部方法
		internal void SetCount(int n)
		{
			C1FlexGrid.Fit(Items, n, () => new Row(grid));
		}
		#endregion
	}

	/// <summary>
	/// The grid's columns; the first Fixed of them are fixed columns.
	/// </summary>
	public class ColumnCollection
	{
		private readonly C1FlexGrid grid;
		internal readonly List<Column> Items = new List<Column>();
		private int fixedCount = 1;

		internal ColumnCollection(C1FlexGrid g)
		{
			grid = g;
		}

		#region 属性
		public int Count
		{
			get { return Items.Count; }
			set { grid.Redim(grid.Rows.Count, value); }
		}

		public int Fixed
		{
			get { return fixedCount; }
			set
			{
				fixedCount = Math.Max(0, value);
				grid.Sanitize();
			}
		}

		public Column this[int i]
		{
			get { return Items[i]; }
		}

		// The column with that Name; null when there is none.
		public Column this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : Items[i];
			}
		}
		#endregion

		#region 内部方法
		// Index of the column whose Name is exactly name; -1 when there is none.
		internal int IndexOf(string name)
		{
			if (name == null)
				return -1;
			return Items.FindIndex(c => c.Name == name);
		}

		internal void SetCount(int n)
		{
			C1FlexGrid.Fit(Items, n, () => new Column(grid));
		}
		#endregion
	}

	/// <summary>
	/// The grid control: stored cells, a current row and column, and TopRow for scrolling.
	/// </summary>
	public class C1FlexGrid : Control, ISupportInitialize
	{
		#region 字段
		private const int DefaultHeight = 20;
		private const int DefaultWidth = 90;

		private readonly RowCollection rows;
		private readonly ColumnCollection cols;
		private object[,] cells = new object[0, 0];
		private int row;
		private int col;
		private int topRow;
		#endregion

		#region 构造与初始化
		public C1FlexGrid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick
				| ControlStyles.StandardDoubleClick, true);
			TabStop = true;
			BackColor = Color.White;
			rows = new RowCollection(this);
			cols = new ColumnCollection(this);
			// The grid starts with one row and one column, both fixed, whereas the real C1FlexGrid
			// starts with 50 rows and 10 columns.
			Redim(1, 1);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// WS_BORDER
				cp.Style |= 0x00800000;
				return cp;
			}
		}
		#endregion

		#region 属性
		public RowCollection Rows
		{
			get { return rows; }
		}

		public ColumnCollection Cols
		{
			get { return cols; }
		}

		public object this[int r, int c]
		{
			get { return cells[r, c]; }
			set
			{
				cells[r, c] = value;
				Invalidate();
			}
		}

		// A cell by column Name; reads null and ignores writes when there is no such column.
		public object this[int r, string colName]
		{
			get
			{
				int c = cols.IndexOf(colName);
				return c < 0 ? null : cells[r, c];
			}
			set
			{
				int c = cols.IndexOf(colName);
				if (c >= 0)
					this[r, c] = value;
			}
		}

		public int Row
		{
			get { return row; }
			set
			{
				row = Clamp(value, rows.Count, rows.Fixed);
				EnsureVisible(row);
				Invalidate();
			}
		}

		public int Col
		{
			get { return col; }
			set
			{
				col = Clamp(value, cols.Count, cols.Fixed);
				Invalidate();
			}
		}

		public int TopRow
		{
			get { return topRow; }
			set
			{
				topRow = Math.Max(rows.Fixed, Math.Min(value, rows.Count - 1));
				Invalidate();
			}
		}
		#endregion

		#region 行列
		// New row and column counts; the cells that remain keep their values.
		internal void Redim(int nr, int nc)
		{
			nr = Math.Max(0, nr);
			nc = Math.Max(0, nc);
			object[,] n = new object[nr, nc];
			for (int r = 0; r < Math.Min(nr, cells.GetLength(0)); r++)
			{
				for (int c = 0; c < Math.Min(nc, cells.GetLength(1)); c++)
					n[r, c] = cells[r, c];
			}
			cells = n;
			rows.SetCount(nr);
			cols.SetCount(nc);
			Sanitize();
		}

		internal void RemoveRow(int r)
		{
			for (int i = r; i < rows.Count - 1; i++)
			{
				for (int c = 0; c < cols.Count; c++)
					cells[i, c] = cells[i + 1, c];
			}
			rows.Items.RemoveAt(r);
			Redim(rows.Count, cols.Count);
		}

		internal static void Fit<T>(List<T> items, int n, Func<T> make)
		{
			while (items.Count < n)
				items.Add(make());
			if (items.Count > n)
				items.RemoveRange(n, items.Count - n);
		}

		// Brings Row, Col and TopRow back into range.
		internal void Sanitize()
		{
			row = Clamp(row, rows.Count, rows.Fixed);
			col = Clamp(col, cols.Count, cols.Fixed);
			TopRow = topRow;
		}

		private static int Clamp(int v, int count, int fix)
		{
			v = Math.Max(v, -1);
			if (v >= count)
				v = count - 1;
			if (v < fix && count > fix)
				v = fix;
			return v;
		}

		private int RowHeight(int r)
		{
			int h = rows.Items[r].Height;
			return h < 0 ? DefaultHeight : h;
		}

		private int ColWidth(int c)
		{
			int w = cols.Items[c].Width;
			return w < 0 ? DefaultWidth : w;
		}
		#endregion

		#region 滚动
		// Rows in display order: fixed rows, then the scrollable ones from TopRow down.
		private IEnumerable<int> DisplayRows()
		{
			for (int r = 0; r < Math.Min(rows.Fixed, rows.Count); r++)
				yield return r;
			for (int r = Math.Max(topRow, rows.Fixed); r < rows.Count; r++)
				yield return r;
		}

		private int LastFullyVisible()
		{
			int y = 0;
			int last = topRow - 1;
			for (int r = 0; r < Math.Min(rows.Fixed, rows.Count); r++)
				y += RowHeight(r);
			for (int r = topRow; r < rows.Count; r++)
			{
				y += RowHeight(r);
				if (y > ClientSize.Height)
					break;
				last = r;
			}
			return last;
		}

		private void EnsureVisible(int r)
		{
			if (r < rows.Fixed)
				return;
			if (r < topRow)
				topRow = r;
			else
			{
				while (topRow < r && r > LastFullyVisible())
					topRow++;
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Scroll back up while the rows above TopRow would fit into the space left at the bottom.
			while (topRow > rows.Fixed && LastFullyVisible() == rows.Count - 1)
			{
				topRow--;
				if (LastFullyVisible() < rows.Count - 1)
				{
					topRow++;
					break;
				}
			}
		}

		private int PageRows()
		{
			return Math.Max(1, LastFullyVisible() - topRow + 1);
		}
		#endregion

		#region 绘制
		/// <summary>
		/// Cells are painted without any scroll bars, unlike the real grid, which shows them when
		/// rows or columns overflow; here only the mouse wheel and the keys move TopRow.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using (StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
			using (Pen line = new Pen(SystemColors.ControlDark))
			using (SolidBrush fore = new SolidBrush(ForeColor))
			{
				int y = 0;
				foreach (int r in DisplayRows())
				{
					if (y >= ClientSize.Height)
						break;
					int h = RowHeight(r);
					int x = 0;
					if (h <= 0)
						continue;
					for (int c = 0; c < cols.Count && x < ClientSize.Width; c++)
					{
						int w = ColWidth(c);
						if (w <= 0)
							continue;
						bool fix = r < rows.Fixed || c < cols.Fixed;
						// The whole current row is highlighted, whereas the real grid by default
						// highlights only the selected cell range.
						bool sel = !fix && r == row;
						g.FillRectangle(fix ? SystemBrushes.Control : sel ? SystemBrushes.Highlight : Brushes.White, x, y, w, h);
						string s = Convert.ToString(cells[r, c]);
						if (!string.IsNullOrEmpty(s) && w > 4)
							g.DrawString(s, Font, sel ? SystemBrushes.HighlightText : fix ? SystemBrushes.ControlText : fore,
								new RectangleF(x + 2, y, w - 4, h), fmt);
						g.DrawLine(line, x + w - 1, y, x + w - 1, y + h - 1);
						g.DrawLine(line, x, y + h - 1, x + w - 1, y + h - 1);
						if (sel && c == col)
							ControlPaint.DrawFocusRectangle(g, new Rectangle(x, y, w - 1, h - 1));
						x += w;
					}
					y += h;
				}
			}
		}
		#endregion

		#region 鼠标与键盘
		private int HitRow(int y)
		{
			int bottom = 0;
			foreach (int r in DisplayRows())
			{
				bottom += RowHeight(r);
				if (y < bottom)
					return r;
			}
			return -1;
		}

		private int HitCol(int x)
		{
			int right = 0;
			for (int c = 0; c < cols.Count; c++)
			{
				right += ColWidth(c);
				if (x < right)
					return c;
			}
			return -1;
		}

		/// <summary>
		/// Only left clicks on non-fixed cells move the cursor, and no cell editor ever opens,
		/// while the real grid allows in-cell editing by default.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Focus();
				int r = HitRow(e.Y);
				int c = HitCol(e.X);
				if (r >= rows.Fixed && c >= cols.Fixed)
				{
					Col = c;
					Row = r;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int notches = e.Delta / 120;
			if (notches == 0)
				notches = Math.Sign(e.Delta);
			TopRow = topRow - notches * 3;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Ctrl+Home etc. belong to the form.
			if (e.Handled || e.Control || e.Alt)
				return;
			int r = row;
			switch (e.KeyCode)
			{
				case Keys.Up:
					r--;
					break;
				case Keys.Down:
					r++;
					break;
				case Keys.PageUp:
					r -= PageRows();
					break;
				case Keys.PageDown:
					r += PageRows();
					break;
				case Keys.Home:
					r = rows.Fixed;
					break;
				case Keys.End:
					r = rows.Count - 1;
					break;
				case Keys.Left:
				case Keys.Right:
					if (cols.Count > cols.Fixed)
						Col = Math.Max(cols.Fixed, col + (e.KeyCode == Keys.Left ? -1 : 1));
					e.Handled = true;
					return;
				default:
					return;
			}
			if (rows.Count > rows.Fixed)
				Row = Math.Max(rows.Fixed, r);
			e.Handled = true;
		}
		#endregion
	}
}
