/*
 * Exercises the staff list's query dialog. OK applies every filled condition together with the
 * stop flag, and an ill-typed value keeps the dialog open. The two default buttons reset the
 * inputs with or without the stop flag, either cancel leaves the list alone, refresh repeats the
 * last dialog query, and a department chosen afterwards keeps its stop flag. Query queues a
 * callback that fills the dialog and presses a button before the list's QueryButton opens it.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Gy_PersonList with Gy_PersonQC: the query dialog, refresh and the tree's stop filter.
	/// </summary>
	public class QueryDialogTests
	{
		private static string[] Names(Gy_PersonList List)
		{
			GridQuery Grid = Ui.Grid(List);
			// Reads from the first non-fixed row, so the result holds only data rows.
			return Enumerable.Range(Grid.Rows.Fixed, Grid.Rows.Count - Grid.Rows.Fixed).Select(i => (string)Grid[i, "PersonName"]).ToArray();
		}

		private static void Fill(Gy_PersonQC Dialog, string Caption, string Value)
		{
			GridInput Grid = Ui.Find<GridInput>(Dialog, "QcInputGrid");
			// Sets the value column of the row whose caption matches; First throws on an unknown
			// caption.
			Grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == Caption).Cells[1].Value = Value;
		}

		private static void Press(Form f, string Name)
		{
			Ui.Find<Button>(f, Name).PerformClick();
		}

		/// <summary>
		/// Opens the dialog from the list, lets Act fill it, and clicks the button named Button.
		/// </summary>
		private static void Query(Gy_PersonList List, System.Action<Gy_PersonQC> Act, string Button = "OkButton1")
		{
			Ui.When<Gy_PersonQC>(Dialog =>
			{
				Act(Dialog);
				// A null Button presses the dialog's non-public CancelOperationButton, read by
				// reflection from FrmQueryConditionInput.
				if (Button == null)
					((Button)typeof(ZENLEREX.Win.Frm.FrmQueryConditionInput).GetProperty("CancelOperationButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Dialog)).PerformClick();
				else
					Press(Dialog, Button);
			});
			Ui.Click(List, "QueryButton");
		}

		[Fact]
		public void OkShowsTheStaffMatchingEveryConditionAndTheStopFlag()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Query(List, Dialog =>
				{
					Assert.Equal(new[] { "职员编码", "姓名", "部门", "岗位", "到职时间" }, Ui.Find<GridInput>(Dialog, "QcInputGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
					// 部门 with 车间 matches 张三 and 王五, and the count label follows.
					Fill(Dialog, "部门", "车间");
				});
				Assert.Equal(new[] { "张三", "王五" }, Names(List));
				Assert.Equal("2", Ui.Find<HLabel>(List, "BillCount").Text);
				Query(List, Dialog =>
				{
					// The name 六 with the stop flag checked finds only the stopped 赵六; OkButton
					// applies the query just as OkButton1 does.
					Fill(Dialog, "姓名", "六");
					Ui.Find<InputCheckBox>(Dialog, "StopFlag").Checked = true;
				}, "OkButton");
				Assert.Equal(new[] { "赵六" }, Names(List));
			});
		}

		[Fact]
		public void AValueThatDoesNotFitItsTypeKeepsTheDialogOpen()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				bool StillOpen = false;
				Query(List, Dialog =>
				{
					Fill(Dialog, "到职时间", "去年");
					// The box about the bad date is answered and the dialog stays visible; the
					// test then cancels it, leaving all 6 persons.
					Ui.Answer();
					Press(Dialog, "OkButton1");
					StillOpen = Dialog.Visible;
				}, "CancelOperationButton1");
				Assert.True(StillOpen);
				Assert.Equal(new[] { "到职时间的值不正确！" }, Ui.Messages);
				Assert.Equal(6, Names(List).Length);
			});
		}

		[Fact]
		public void DefaultResetsInputsAndEitherCancelLeavesTheList()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Query(List, Dialog =>
				{
					InputCheckBox Stop = Ui.Find<InputCheckBox>(Dialog, "StopFlag");
					GridInput Grid = Ui.Find<GridInput>(Dialog, "QcInputGrid");
					Fill(Dialog, "姓名", "张");
					Stop.Checked = true;
					// DefaultButton1 clears the condition grid but keeps the stop flag;
					// DefaultButton clears both.
					Press(Dialog, "DefaultButton1");
					Assert.Equal("", Grid.GetValue(1));
					Assert.True(Stop.Checked);
					Fill(Dialog, "姓名", "张");
					Press(Dialog, "DefaultButton");
					Assert.Equal("", Grid.GetValue(1));
					Assert.False(Stop.Checked);
					Fill(Dialog, "姓名", "张");
				}, "CancelOperationButton1");
				Assert.Equal(6, Names(List).Length);
				// Cancelling with CancelOperationButton1 or with the non-public cancel button
				// leaves the list at 6.
				Query(List, Dialog => Fill(Dialog, "姓名", "张"), null);
				Assert.Equal(6, Names(List).Length);
			});
		}

		[Fact]
		public void RefreshSendsTheLastDialogQueryAgain()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				DataSet Insert = new AccessDataSet().CreatInDataSet("Gy_Person_Insert");
				DataTable Person = Insert.Tables.Add("BaseSetDataTable");
				Person.Columns.Add("PersonCode");
				Person.Columns.Add("PersonName");
				Person.Columns.Add("StopFlag");
				Person.Rows.Add("007", "张七", "0");
				DataSet Reply;
				// 007 goes in through the web service; a refresh before any dialog query still
				// shows 6 persons.
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Insert, out Reply));
				Ui.Click(List, "RefreshButton");
				Assert.Equal(6, Names(List).Length);
				Query(List, Dialog => Fill(Dialog, "姓名", "张"));
				Assert.Equal(new[] { "张三", "张七" }, Names(List));
				Person.Rows[0]["PersonCode"] = "008";
				Person.Rows[0]["PersonName"] = "张八";
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Insert, out Reply));
				// After the dialog query for 张, a refresh runs that query again and picks up 张八,
				// inserted by resending the same data set with its row changed.
				Ui.Click(List, "RefreshButton");
				Assert.Equal(new[] { "张三", "张七", "张八" }, Names(List));
			});
		}

		[Fact]
		public void ADepartmentAfterADialogQueryKeepsItsStopFlag()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				TreeView Tree = Ui.Find<TreeView>(List, "treeView1");
				// The dialog query's stop flag stays in force for departments: 总经理办公室 shows only
				// 赵六, and 生产部 shows nothing.
				Query(List, Dialog => Ui.Find<InputCheckBox>(Dialog, "StopFlag").Checked = true);
				Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "总经理办公室");
				Assert.Equal(new[] { "赵六" }, Names(List));
				Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "生产部");
				Assert.Empty(Names(List));
			});
		}
	}
}
