/*
 * Covers the staff form opened from the staff list. It checks adding with F5 and saving with F6,
 * refusing an empty name or an existing code, browsing by button or double click, and copying. It
 * also checks the update rules for read-only inputs, the AutoChangeBill change record, quitting,
 * deleting with confirmation, moving between persons and the guest user's browse-only right. Open
 * moves the list's cursor, clicks a list button and pumps messages so the form finishes loading;
 * GridName reads a name back from the list grid to show what a save or delete changed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Gy_PersonList opening Gy_PersonEdit: add, copy, browse, edit, save, delete, move, change record, edit right.
	/// </summary>
	public class PersonEditTests
	{
		private static MyInputText Input(Form f, string Name)
		{
			return Ui.Find<MyInputText>(f, Name);
		}

		/// <summary>
		/// Puts the list's cursor on the person and opens the staff form with that toolbar button.
		/// </summary>
		private static Gy_PersonEdit Open(Gy_PersonList List, string PersonCode, string Button)
		{
			Ui.Pick(List, PersonCode);
			Ui.Click(List, Button);
			Ui.Pump();
			// Returns the last open staff form, so a caller whose click opened none gets an
			// earlier form or null.
			return Ui.Open<Gy_PersonEdit>();
		}

		private static string GridName(Gy_PersonList List, string PersonCode)
		{
			GridQuery Grid = Ui.Grid(List);
			// Rows start at 1, so FirstOrDefault gives 0 only when no row matches; for a deleted
			// 003 the result is therefore null.
			int Row = Enumerable.Range(1, Grid.Rows.Count - 1).FirstOrDefault(i => (string)Grid[i, "PersonCode"] == PersonCode);
			return Row == 0 ? null : (string)Grid[Row, "PersonName"];
		}

		[Fact]
		public void AddSavesANewPersonAndTheGridGainsTheRow()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				// F5 on the list opens an empty form with an editable code input and the add
				// button disabled.
				Ui.Key(List, Keys.F5);
				Gy_PersonEdit Edit = Ui.Open<Gy_PersonEdit>();
				Assert.Equal("", Input(Edit, "PersonCode").Text);
				Assert.False(Input(Edit, "PersonCode").ReadOnly);
				Assert.False(Ui.Enabled(Edit, "AddButton"));
				Input(Edit, "PersonCode").Text = "010";
				Input(Edit, "PersonName").Text = "周九";
				// F6 saves without any message box, leaves the form read-only with update enabled,
				// and adds 010 to the list grid.
				Ui.Key(Edit, Keys.F6);
				Assert.Empty(Ui.Messages);
				Assert.True(Input(Edit, "PersonName").ReadOnly);
				Assert.True(Ui.Enabled(Edit, "UpdateButton"));
				Assert.Equal("周九", GridName(List, "010"));
			});
		}

		[Fact]
		public void SavingRefusesAnEmptyRequiredInputAndAnExistingCode()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Ui.Click(List, "AddButton");
				Gy_PersonEdit Edit = Ui.Open<Gy_PersonEdit>();
				Input(Edit, "PersonCode").Text = "010";
				// The first save lacks a name and the second uses the existing code 002; both are
				// refused with a box, and the grid keeps its 6 persons with 002 unchanged.
				Ui.Answer();
				Ui.Click(Edit, "SaveButton");
				Input(Edit, "PersonCode").Text = "002";
				Input(Edit, "PersonName").Text = "重号";
				Ui.Answer();
				Ui.Click(Edit, "SaveButton");
				Assert.Equal(new[] { "姓名不能为空！", "职员编码[002]已存在！" }, Ui.Messages);
				Assert.Equal(6, Ui.Grid(List).Rows.Count - 1);
				Assert.Equal("李四", GridName(List, "002"));
			});
		}

		[Fact]
		public void BrowseAndDoubleClickOpenThePersonReadOnly()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "003", "BrowseButton");
				Assert.Equal("王五", Input(Edit, "PersonName").Text);
				// Browsing shows 003 read-only, with the moving, add, update, delete and archive
				// buttons enabled and save and quit disabled.
				Assert.True(Input(Edit, "PersonName").ReadOnly);
				foreach (string Tag in new[] { "AddButton", "UpdateButton", "DelButton", "HeadRowButton", "TopRowButton", "DownRowButton", "EndRowButton", "AssArchivesButton" })
					Assert.True(Ui.Enabled(Edit, Tag), Tag);
				Assert.False(Ui.Enabled(Edit, "SaveButton"));
				Assert.False(Ui.Enabled(Edit, "QuitButton"));
				Edit.Close();
				// Row 2 holds 002; a double click on the grid opens that person just as the browse
				// button does.
				Ui.Grid(List).Row = 2;
				Ui.Invoke(Ui.Grid(List), "OnDoubleClick", EventArgs.Empty);
				Assert.Equal("李四", Input(Ui.Open<Gy_PersonEdit>(), "PersonName").Text);
			});
		}

		[Fact]
		public void CopySavesAsANewPerson()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "005", "CopyButton");
				Assert.Equal("钱七", Input(Edit, "PersonName").Text);
				// Copying keeps 005's values but makes the code editable, so the saved 015 is a
				// second person and 005 stays.
				Assert.False(Input(Edit, "PersonCode").ReadOnly);
				Input(Edit, "PersonCode").Text = "015";
				Ui.Click(Edit, "SaveButton");
				Assert.Equal("钱七", GridName(List, "015"));
				Assert.Equal("钱七", GridName(List, "005"));
			});
		}

		[Fact]
		public void UpdateOpensTheInputsByTheRules()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "004", "BrowseButton");
				// 004 is stopped, so the update click only shows a box and the form stays
				// read-only.
				Ui.Answer();
				Ui.Click(Edit, "UpdateButton");
				Assert.Equal(new[] { "该职员已停用不能修改！" }, Ui.Messages);
				Assert.True(Input(Edit, "PersonName").ReadOnly);
				Edit.Close();
				Edit = Open(List, "003", "BrowseButton");
				Assert.Equal("FrmBill---浏览", Edit.Text);
				Ui.Key(Edit, Keys.F3);
				Assert.Equal("FrmBill---修改", Edit.Text);
				// In update mode the code stays read-only while name and department open. The
				// change type opens only while AutoChangeBill is checked, and unchecking it clears
				// both change type inputs.
				Assert.True(Input(Edit, "PersonCode").ReadOnly);
				Assert.False(Input(Edit, "PersonName").ReadOnly);
				Assert.True(Input(Edit, "ChangeTypeCode").ReadOnly);
				Assert.False(Input(Edit, "DeptCode").ReadOnly);
				Ui.Find<InputCheckBox>(Edit, "AutoChangeBill").Checked = true;
				Assert.False(Input(Edit, "ChangeTypeCode").ReadOnly);
				Input(Edit, "ChangeTypeCode").Text = "01";
				Input(Edit, "ChangeTypeName").Text = "调动";
				Ui.Find<InputCheckBox>(Edit, "AutoChangeBill").Checked = false;
				Assert.True(Input(Edit, "ChangeTypeCode").ReadOnly);
				Assert.Equal("", Input(Edit, "ChangeTypeCode").Text);
				Assert.Equal("", Input(Edit, "ChangeTypeName").Text);
				Edit.Close();
				// For 001 the department, headship, work type, post and hire inputs stay read-only
				// even in update mode.
				Edit = Open(List, "001", "BrowseButton");
				Ui.Click(Edit, "UpdateButton");
				foreach (string Name in new[] { "DeptCode", "Headship", "WorkType", "Post", "HireProp" })
					Assert.True(Input(Edit, Name).ReadOnly, Name);
			});
		}

		[Fact]
		public void AnEditWithAutoChangeBillRecordsAChange()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "003", "BrowseButton");
				Ui.Click(Edit, "UpdateButton");
				// With AutoChangeBill checked, a save needs both an induction time and a change
				// type; each missing one gives a box and no save.
				Ui.Find<InputCheckBox>(Edit, "AutoChangeBill").Checked = true;
				Input(Edit, "InductionTime").Text = "";
				Input(Edit, "DeptCode").Text = "0201";
				Input(Edit, "PersonName").Text = "王五一";
				Ui.Answer();
				Ui.Click(Edit, "SaveButton");
				Input(Edit, "InductionTime").Text = "2024-03-01";
				Ui.Answer();
				Ui.Click(Edit, "SaveButton");
				Assert.Equal(new[] { "到职时间不能为空！", "变动类型不能为空！" }, Ui.Messages);
				Input(Edit, "ChangeTypeCode").Text = "01";
				Input(Edit, "ChangeTypeName").Text = "调动";
				// This save shows no box and succeeds. It stores the new name and records a change
				// dated by the induction time, from 二车间 to 一车间 (department 0201).
				Ui.Click(Edit, "SaveButton");
				Assert.True(Ui.Enabled(Edit, "UpdateButton"));
				Assert.Equal("王五一", GridName(List, "003"));
				Edit.Close();
				Ui.When<Gy_PersonChangeList>(Changes =>
				{
					GridQuery Grid = Ui.Grid(Changes);
					// Two rows are row 0 plus the single change. The list's cursor is still on
					// 003, whose change list the button opens.
					Assert.Equal(2, Grid.Rows.Count);
					Assert.Equal(new object[] { "2024-03-01", "调动", "二车间", "一车间" }, new[] { "ChangeDate", "ChangeTypeName", "OldDeptName", "NewDeptName" }.Select(c => Grid[1, c]));
					Changes.Close();
				});
				Ui.Find<Button>(List, "ChangeButton").PerformClick();
			});
		}

		[Fact]
		public void QuitDropsTheEdit()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "002", "BrowseButton");
				Ui.Click(Edit, "UpdateButton");
				Input(Edit, "PersonName").Text = "李四四";
				// Quitting restores the saved name and returns the form to read-only.
				Ui.Click(Edit, "QuitButton");
				Assert.Equal("李四", Input(Edit, "PersonName").Text);
				Assert.True(Input(Edit, "PersonName").ReadOnly);
			});
		}

		[Fact]
		public void DeleteAsksAndShowsTheNextPerson()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "003", "BrowseButton");
				Ui.Answer(DialogResult.No);
				Ui.Click(Edit, "DelButton");
				Assert.Equal("王五", Input(Edit, "PersonName").Text);
				//the list's cursor moving on while the form is open does not change the form's person
				Open(List, "002", "BrowseButton").Close();
				// Yes deletes the form's own 003, not the list's cursor 002, and the form moves on
				// to 004; the grid loses only 003.
				Ui.Answer(DialogResult.Yes);
				Ui.Click(Edit, "DelButton");
				Assert.Equal("赵六", Input(Edit, "PersonName").Text);
				Assert.Equal(new[] { "李四", null, "赵六" }, new[] { "002", "003", "004" }.Select(c => GridName(List, c)));
				Edit.Close();
				TreeView Tree = Ui.Find<TreeView>(List, "treeView1");
				// In 人力资源部, deleting 005 leaves the form empty, so a further delete shows that no
				// person can be operated. The messages hold three confirmations, then that notice.
				Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "人力资源部");
				Edit = Open(List, "005", "BrowseButton");
				Ui.Answer(DialogResult.Yes);
				Ui.Click(Edit, "DelButton");
				Assert.Equal("", Input(Edit, "PersonCode").Text);
				Ui.Answer();
				Ui.Click(Edit, "DelButton");
				Assert.Equal(new[] { "是否删除当前职员档案？", "是否删除当前职员档案？", "是否删除当前职员档案？", "当前无可操作的职员档案！" }, Ui.Messages);
				Edit.Close();
				// OK with default inputs reloads the list, and deleting 001 from a form opened
				// there removes it from the grid.
				Ui.When<Gy_PersonQC>(Dialog => Ui.Find<Button>(Dialog, "OkButton1").PerformClick());
				Ui.Click(List, "QueryButton");
				Edit = Open(List, "001", "BrowseButton");
				Ui.Answer(DialogResult.Yes);
				Ui.Click(Edit, "DelButton");
				Assert.Equal(new[] { null, "李四" }, new[] { "001", "002" }.Select(c => GridName(List, c)));
			});
		}

		[Fact]
		public void PageMovesStopAtBothEnds()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Gy_PersonEdit Edit = Open(List, "001", "BrowseButton");
				// TopRowButton moves one back, DownRowButton one on, HeadRowButton to the first
				// and EndRowButton to the last. From 001 a step back stays on 001, and from 006 a
				// step on stays on 006.
				Ui.Click(Edit, "TopRowButton");
				Assert.Equal("001", Input(Edit, "PersonCode").Text);
				Ui.Click(Edit, "DownRowButton");
				Assert.Equal("002", Input(Edit, "PersonCode").Text);
				Ui.Click(Edit, "EndRowButton");
				Assert.Equal("006", Input(Edit, "PersonCode").Text);
				Ui.Click(Edit, "DownRowButton");
				Assert.Equal("006", Input(Edit, "PersonCode").Text);
				Ui.Click(Edit, "TopRowButton");
				Assert.Equal("005", Input(Edit, "PersonCode").Text);
				Ui.Click(Edit, "HeadRowButton");
				Assert.Equal("001", Input(Edit, "PersonCode").Text);
			});
		}

		[Fact]
		public void AUserWithoutTheEditRightMayOnlyBrowse()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				// As guest, the two list clicks and three form clicks each show the rights
				// message, five in all; only the browse form opens, and it stays read-only.
				foreach (string Tag in new[] { "AddButton", "CopyButton" })
				{
					Ui.Answer();
					Ui.Click(List, Tag);
				}
				Gy_PersonEdit Edit = Open(List, "002", "BrowseButton");
				Assert.Equal("李四", Input(Edit, "PersonName").Text);
				foreach (string Tag in new[] { "AddButton", "UpdateButton", "DelButton" })
				{
					Ui.Answer();
					Ui.Click(Edit, Tag);
				}
				Assert.Equal(Enumerable.Repeat("您没有[Rs_PersonBill_Edit]的操作权限！", 5), Ui.Messages);
				Assert.Single(Application.OpenForms.OfType<Gy_PersonEdit>());
				Assert.True(Input(Edit, "PersonName").ReadOnly);
			}, "guest");
		}
	}
}
