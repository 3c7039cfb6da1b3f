/*
 * Drives a person's archive records through the real forms. Each test browses a person from the
 * staff list and opens the archive list from the staff form. It then checks listing, adding,
 * browsing, updating, copying and deleting records, a record deleted on the server meanwhile, and
 * a stopped person or a user without the edit right. Form callbacks go to Ui.When before the click
 * that shows the form, because they run from a timer and that click may not return until the form
 * closes; each callback closes its form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Gy_PersonEdit opening Gy_PersonAssArchivesList, which opens Gy_PersonAssArchivesEdit.
	/// </summary>
	public class ArchivesTests
	{
		/// <summary>
		/// Browses the person from the list, opens 相关 and runs Act on the archive list.
		/// </summary>
		private static void Archives(string PersonCode, Action<Gy_PersonAssArchivesList> Act)
		{
			Gy_PersonList List = Ui.OpenList();
			Ui.Pick(List, PersonCode);
			Ui.Click(List, "BrowseButton");
			// Queued before the AssArchivesButton click below, so the timer finds the archive list
			// once it shows; closing it in the callback lets that click return.
			Ui.When<Gy_PersonAssArchivesList>(Archive =>
			{
				Act(Archive);
				Archive.Close();
			});
			// Ui.Open returns the last open staff form, which is the one the BrowseButton click
			// opened.
			Ui.Click(Ui.Open<Gy_PersonEdit>(), "AssArchivesButton");
		}

		/// <summary>
		/// Opens the archive form with the list's button or key, and runs Act on it.
		/// </summary>
		private static void Edit(Gy_PersonAssArchivesList Archive, Action Open, Action<Gy_PersonAssArchivesEdit> Act)
		{
			// The same order as in Archives: the callback waits on a timer, then Open runs the
			// button or key that shows the archive form.
			Ui.When<Gy_PersonAssArchivesEdit>(Form =>
			{
				Act(Form);
				Form.Close();
			});
			Open();
		}

		private static object[] Column(Form f, string Name)
		{
			GridQuery Grid = Ui.Grid(f);
			// Row 0 holds no record, so rows 1 to Count-1 are read; a grid with only row 0 gives
			// Range(1, 0), an empty array, as the empty-category asserts expect.
			return Enumerable.Range(1, Grid.Rows.Count - 1).Select(i => Grid[i, Name]).ToArray();
		}

		private static void Save(Form f)
		{
			// Queued before the click, so the box the save shows (a refusal or the done notice) is
			// answered with OK and its text lands in Ui.Messages.
			Ui.Answer();
			Ui.Find<Button>(f, "SaveButton").PerformClick();
		}

		[Fact]
		public void TheListShowsThePersonsRecordsOfThePickedCategory()
		{
			Ui.Run(() => Archives("001", Archive =>
			{
				Assert.Equal("001", Ui.Find<HLabel>(Archive, "PersonCode").Text);
				Assert.Equal("张三", Ui.Find<HLabel>(Archive, "PersonName").Text);
				// The category combo starts on 01, whose only record for 001 is RsAssID 1, shown
				// with a School column.
				Assert.Equal("01", Ui.Find<InputComboBox>(Archive, "ArSortCode").Value);
				Assert.Equal(new object[] { "1" }, Column(Archive, "RsAssID"));
				Assert.NotNull(Ui.Grid(Archive).Cols["School"]);
				// Changing the category reloads the grid with that category's records and columns:
				// index 1 holds record 2 with MemberName instead of School, and index 2 holds
				// nothing.
				Ui.Find<InputComboBox>(Archive, "ArSortCode").SelectedIndex = 1;
				Assert.Equal(new object[] { "2" }, Column(Archive, "RsAssID"));
				Assert.Null(Ui.Grid(Archive).Cols["School"]);
				Assert.NotNull(Ui.Grid(Archive).Cols["MemberName"]);
				Ui.Find<InputComboBox>(Archive, "ArSortCode").SelectedIndex = 2;
				Assert.Empty(Column(Archive, "RsAssID"));
			}));
		}

		[Fact]
		public void AddStoresARecordInTheCategorysLayout()
		{
			Ui.Run(() => Archives("001", Archive => Edit(Archive, () => Ui.Key(Archive, Keys.F5), Form =>
			{
				Assert.Equal("001", Ui.Find<MyInputText>(Form, "PersonCode").Text);
				Assert.False(Ui.Find<MyInputText>(Form, "PersonName").Enabled);
				Assert.Equal("01", Ui.Find<MyInputText>(Form, "ArSortCode").Text);
				// The first save has School empty and is refused. After School is filled the
				// second save succeeds, the form stays in add mode with School cleared and the
				// person kept, and the list gains record 4 after record 1.
				Save(Form);
				Ui.Find<MyInputText>(Form, "School").Text = "理工大学";
				Save(Form);
				Assert.Equal(new[] { "学校不能为空！", "保存完毕！" }, Ui.Messages);
				Assert.Equal("", Ui.Find<MyInputText>(Form, "School").Text);
				Assert.Equal("张三", Ui.Find<MyInputText>(Form, "PersonName").Text);
				Assert.Equal(new object[] { "1", "4" }, Column(Archive, "RsAssID"));
				Assert.Equal("理工大学", Column(Archive, "School")[1]);
			})));
		}

		[Fact]
		public void BrowseUpdateAndCopyOfARecord()
		{
			Ui.Run(() => Archives("001", Archive =>
			{
				Edit(Archive, () => Ui.Click(Archive, "BrowseButton"), Form =>
				{
					// Browsing opens the form read-only, with the save button disabled.
					Assert.False(Ui.Find<Button>(Form, "SaveButton").Enabled);
					Assert.Equal("FrmCommonlyInput---浏览", Form.Text);
				});
				Edit(Archive, () => Ui.Key(Archive, Keys.F3), Form =>
				{
					Assert.Equal("FrmCommonlyInput---修改", Form.Text);
					Ui.Find<MyInputText>(Form, "Major").Text = "机械";
					Save(Form);
					// A successful update save hides the form, and the list grid's first data row
					// shows the new Major.
					Assert.False(Form.Visible);
				});
				Assert.Equal("机械", Column(Archive, "Major")[0]);
				Edit(Archive, () => Ui.Click(Archive, "CopyButton"), Form =>
				{
					Assert.Equal("机械", Ui.Find<MyInputText>(Form, "Major").Text);
					Save(Form);
				});
				// Copying starts from the updated record's values and saves them as a new record
				// 4.
				Assert.Equal(new object[] { "1", "4" }, Column(Archive, "RsAssID"));
				Assert.Equal(new[] { "保存完毕！", "保存完毕！" }, Ui.Messages);
			}));
		}

		[Fact]
		public void ARecordDeletedMeanwhileCannotBeOperated()
		{
			Ui.Run(() => Archives("001", Archive =>
			{
				// Deletes record 1 of category 01 straight through the web service, so the open
				// list still shows it.
				DataSet Delete = new AccessDataSet().CreatInDataSet("Gy_PersonAssArchives_Delete");
				DataTable Condition = new CreatorQueryConditionTable().Creator();
				Condition.Rows.Add("RsAssID", "1");
				Delete.Tables.Add(Condition);
				Delete.Tables.Add(new Gy_PersonAddArSortCode().AddArSortCode("01"));
				DataSet Reply;
				Assert.True(StaticVariable.sZENLEREXWebService.Execute(Delete, out Reply));
				// Answers the box that the update click raises for the missing record; Ui.When
				// waits while that box is open, so the form callback runs only after it.
				Ui.Answer();
				Edit(Archive, () => Ui.Click(Archive, "UpdateButton"), Form =>
				{
					Assert.False(Ui.Find<Button>(Form, "SaveButton").Enabled);
					Assert.False(Ui.Find<MyInputText>(Form, "School").Enabled);
				});
				Assert.Equal(new[] { "当前记录已被删除！" }, Ui.Messages);
				// The grid drops the deleted record only after a refresh.
				Ui.Click(Archive, "RefreshButton");
				Assert.Empty(Column(Archive, "RsAssID"));
			}));
		}

		[Fact]
		public void DeleteAsksAndRemovesTheRecordFromServerAndGrid()
		{
			Ui.Run(() => Archives("001", Archive =>
			{
				// No keeps the record. Yes removes it from the grid, the refresh shows it is gone
				// from the server, and category index 1 still holds record 2.
				Ui.Answer(DialogResult.No);
				Ui.Click(Archive, "DelButton");
				Assert.Equal(new object[] { "1" }, Column(Archive, "RsAssID"));
				Ui.Answer(DialogResult.Yes);
				Ui.Click(Archive, "DelButton");
				Assert.Empty(Column(Archive, "RsAssID"));
				Ui.Click(Archive, "RefreshButton");
				Assert.Empty(Column(Archive, "RsAssID"));
				Ui.Find<InputComboBox>(Archive, "ArSortCode").SelectedIndex = 1;
				Assert.Equal(new object[] { "2" }, Column(Archive, "RsAssID"));
			}));
		}

		[Fact]
		public void AStoppedPersonOrAUserWithoutTheRightCannotChangeArchives()
		{
			// Person 004 is stopped: every changing button is disabled, while browse stays
			// enabled.
			Ui.Run(() => Archives("004", Archive =>
			{
				foreach (string Tag in new[] { "AddButton", "CopyButton", "UpdateButton", "DelButton" })
					Assert.False(Ui.Enabled(Archive, Tag), Tag);
				Assert.True(Ui.Enabled(Archive, "BrowseButton"));
			}));
			// As the guest user the buttons are enabled, but each click only shows the rights
			// message and no archive form opens.
			Ui.Run(() => Archives("001", Archive =>
			{
				foreach (string Tag in new[] { "AddButton", "CopyButton", "UpdateButton", "DelButton" })
				{
					Ui.Answer();
					Ui.Click(Archive, Tag);
				}
				Assert.Equal(Enumerable.Repeat("您没有[Rs_PersonBill_Edit]的操作权限！", 4), Ui.Messages);
				Assert.Empty(Application.OpenForms.OfType<Gy_PersonAssArchivesEdit>());
			}), "guest");
		}
	}
}
