/*
 * Checks the staff list's department tree and grid after opening, quick locate by name or
 * initials, listing a department with its sub-departments, and CommonFunction.GetFirstLetter.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Gy_PersonList: department tree, grid, quick locate, department select.
	/// </summary>
	public class PersonListTests
	{
		private static TreeNode Node(TreeNode Parent, string Text)
		{
			// First throws when no child has that text.
			return Parent.Nodes.Cast<TreeNode>().First(n => n.Text == Text);
		}

		[Fact]
		public void OpeningFillsTreeAndGridFromTheDataFile()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				TreeView Tree = Ui.Find<TreeView>(List, "treeView1");
				TreeNode Root = Tree.Nodes[0];
				Assert.Equal("部门档案", Root.Text);
				// The root has no Tag, while a department node carries its code, as 0201 for 一车间.
				Assert.Null(Root.Tag);
				Assert.Equal(new[] { "一车间", "二车间" }, Node(Root, "生产部").Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal("0201", Node(Node(Root, "生产部"), "一车间").Tag);
				GridQuery Grid = Ui.Grid(List);
				// Seven rows are row 0 plus the six persons of the data file.
				Assert.Equal(7, Grid.Rows.Count);
				Assert.Equal("PersonName", Grid.Cols[6].Name);
				Assert.Equal("张三", Grid[1, "PersonName"]);
				Assert.Equal(FormWindowState.Maximized, List.WindowState);
			});
		}

		[Fact]
		public void QuickLocateFindsByNameAndByInitials()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				GridQuery Grid = Ui.Grid(List);
				MyInputText Locate = Ui.Find<MyInputText>(List, "QuickLocate");
				// Typing moves the grid cursor to the matching name in column 6; initials match in
				// lower or upper case.
				Locate.Text = "王";
				Assert.Equal("王五", Grid[Grid.Row, "PersonName"]);
				Assert.Equal(6, Grid.Col);
				Locate.Text = "zs";
				Assert.Equal("张三", Grid[Grid.Row, "PersonName"]);
				Locate.Text = "QQ";
				Assert.Equal("钱七", Grid[Grid.Row, "PersonName"]);
			});
		}

		[Fact]
		public void SelectingADepartmentListsItAndItsSubDepartments()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				TreeView Tree = Ui.Find<TreeView>(List, "treeView1");
				GridQuery Grid = Ui.Grid(List);
				Tree.SelectedNode = Node(Tree.Nodes[0], "生产部");
				// Selecting 生产部 lists its own staff and its sub-departments' staff, and the count
				// label shows 3; selecting the root leaves 3 data rows.
				Assert.Equal(new[] { "张三", "王五", "孙八" }, Enumerable.Range(1, Grid.Rows.Count - 1).Select(i => Grid[i, "PersonName"]));
				Assert.Equal("3", Ui.Find<HLabel>(List, "BillCount").Text);
				Tree.SelectedNode = Tree.Nodes[0];
				Assert.Equal(4, Grid.Rows.Count);
			});
		}

		[Fact]
		public void FirstLetterOfChineseAndLatinText()
		{
			// Chinese characters become upper-case initials, while Latin letters, digits and '-'
			// pass through as they are.
			Assert.Equal("ZS", CommonFunction.GetFirstLetter("张三"));
			Assert.Equal("WSabc-1", CommonFunction.GetFirstLetter("王生abc-1"));
		}
	}
}
