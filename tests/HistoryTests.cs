/*
 * Checks that the change and training buttons of the staff list open history lists holding only
 * the person under the cursor, and that with no data row current neither button opens one. Show
 * queues a timer callback before clicking the list button. The callback reads the history form's
 * person label and one grid column, then presses help and exit.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Gy_PersonChangeList and Gy_PersonTrainNoteList opened from Gy_PersonList's layout buttons.
	/// </summary>
	public class HistoryTests
	{
		/// <summary>
		/// Puts the cursor on the person, presses the button and returns what the list showed.
		/// </summary>
		private static string[] Show<T>(Gy_PersonList List, string PersonCode, string Button, string Column) where T : FrmList
		{
			Ui.Pick(List, PersonCode);
			// Shown is filled by the callback, so the returned value depends on the button click
			// not returning before the history form has closed.
			string[] Shown = null;
			Ui.When<T>(History =>
			{
				GridQuery Rows = Ui.Grid(History);
				// The person label comes first, then the column of rows 1 to Count-1; for 005, who
				// has no changes, only the label remains.
				Shown = new[] { Ui.Find<HLabel>(History, "PersonCodeName").Text }.Concat(Enumerable.Range(1, Rows.Rows.Count - 1).Select(i => (string)Rows[i, Column])).ToArray();
				Ui.Click(History, "SysHelpButton");
				Ui.Click(History, "ExitButton");
			});
			Ui.Find<Button>(List, Button).PerformClick();
			return Shown;
		}

		[Fact]
		public void ChangeButtonShowsOnlyThatPersonsChanges()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Assert.Equal(new[] { "001 张三", "2019-04-01", "2021-06-15" }, Show<Gy_PersonChangeList>(List, "001", "ChangeButton", "ChangeDate"));
				Assert.Equal(new[] { "002 李四", "2020-01-06" }, Show<Gy_PersonChangeList>(List, "002", "ChangeButton", "ChangeDate"));
				Assert.Equal(new[] { "005 钱七" }, Show<Gy_PersonChangeList>(List, "005", "ChangeButton", "ChangeDate"));
			});
		}

		[Fact]
		public void TrainNoteButtonShowsOnlyThatPersonsNotes()
		{
			Ui.Run(() =>
			{
				Gy_PersonList List = Ui.OpenList();
				Assert.Equal(new[] { "001 张三", "2019-05-10", "2021-09-18" }, Show<Gy_PersonTrainNoteList>(List, "001", "TrainNoteButton", "TrainDate"));
				Assert.Equal(new[] { "003 王五", "2020-03-12" }, Show<Gy_PersonTrainNoteList>(List, "003", "TrainNoteButton", "TrainDate"));
				//stopped staff of 生产部: none, so no data row is current
				Ui.When<Gy_PersonQC>(Dialog =>
				{
					Ui.Find<InputCheckBox>(Dialog, "StopFlag").Checked = true;
					Ui.Find<Button>(Dialog, "OkButton1").PerformClick();
				});
				// The dialog's query returns stopped staff only, and 生产部 has none, so after
				// selecting it the grid has no data row.
				Ui.Click(List, "QueryButton");
				TreeView Tree = Ui.Find<TreeView>(List, "treeView1");
				Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "生产部");
				Ui.Find<Button>(List, "TrainNoteButton").PerformClick();
				Ui.Find<Button>(List, "ChangeButton").PerformClick();
				// Neither button opened a history list.
				Assert.Empty(Application.OpenForms.OfType<FrmList>());
			});
		}
	}
}
