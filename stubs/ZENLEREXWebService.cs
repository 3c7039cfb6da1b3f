// Stand-in written for this project: it stands in for the application server behind the
// ZENLEREXWebService web-service proxy, which cannot be had here. It does the server's work in
// process, by object code, on a DataSet kept in an XML data file (ServerData.xml).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace ZENLEREX.WebService
{
	/// <summary>
	/// In-process stand-in for the application server: answers Execute by object code.
	/// </summary>
	public class ZENLEREXWebService
	{
		#region 字段

		// Tables and columns every data file must have; missing ones are added as string columns.
		private static readonly string[][] DataColumns = new string[][]
		{
			new string[] { "Dept", "DeptCode", "DeptName", "ParentCode", "EndFlag" },
			new string[] { "Person", "PersonCode", "PersonName", "DeptCode", "Headship", "WorkType", "Post", "HireProp", "InductionTime", "StopFlag", "AutoChangeBill", "ChangeTypeCode", "ChangeTypeName" },
			new string[] { "PersonChange", "PersonCode", "ChangeDate", "ChangeTypeCode", "ChangeTypeName", "OldDeptCode", "NewDeptCode" },
			new string[] { "PersonTrainNote", "PersonCode", "TrainDate", "TrainContent", "TrainUnit", "TrainResult" },
			new string[] { "PersonAssArchives", "RsAssID", "ArSortCode", "PersonCode", "PersonName", "School", "Major", "Degree", "StartDate", "EndDate", "MemberName", "Relation", "WorkUnit", "Phone", "Company", "JobTitle" },
			new string[] { "User", "UserCode", "UserName" },
			new string[] { "UserRight", "UserCode", "RightKey" }
		};

		private const string ReplyTableName = "BaseSetDataTable";
		private const string PersonGoneMessage = "当前职员档案已被删除！";
		private const string RecordGoneMessage = "当前记录已被删除！";

		private string dataFile;
		private DataSet data;

		#endregion

		#region 构造函数

		/// <summary>
		/// Loads the data file once and makes sure every table and column exists.
		/// </summary>
		public ZENLEREXWebService(string DataFile)
		{
			dataFile = DataFile;
			data = new DataSet("ServerData");
			data.ReadXml(DataFile);
			foreach (string[] names in DataColumns)
			{
				DataTable table = data.Tables.Contains(names[0]) ? data.Tables[names[0]] : data.Tables.Add(names[0]);
				for (int i = 1; i < names.Length; i++)
				{
					if (!table.Columns.Contains(names[i]))
						table.Columns.Add(names[i], typeof(string));
				}
			}
			data.AcceptChanges();
		}

		#endregion

		#region 公共方法

		/// <summary>
		/// Answers one request. A refusal returns false with an "Exception" table first in OutDataSet.
		/// </summary>
		public bool Execute(DataSet InDataSet, out DataSet OutDataSet)
		{
			OutDataSet = new DataSet();
			string objectCode = FirstValue(InDataSet, "ObjectCode");
			string message = null;
			switch (objectCode)
			{
				case "Gy_Person_QuerySortCondition":
					OutDataSet.Tables.Add(new DataView(Table("Dept")).ToTable(ReplyTableName, false, "DeptCode", "DeptName", "ParentCode", "EndFlag"));
					break;
				case "Gy_Person_QueryCondition":
					OutDataSet.Tables.Add(QueryPerson(InDataSet));
					break;
				case "Gy_PersonByDept_QueryCondition":
					OutDataSet.Tables.Add(QueryPersonByDept(InDataSet));
					break;
				case "Gy_Person_QueryOne":
					OutDataSet.Tables.Add(PersonReply(Rows("Person", "PersonCode", Condition(InDataSet, "PersonCode"))));
					break;
				case "Gy_Person_Insert":
				case "Gy_Person_Update":
					message = SavePerson(InDataSet, OutDataSet, objectCode == "Gy_Person_Insert");
					break;
				case "Gy_Person_Delete":
					message = DeleteRow(Rows("Person", "PersonCode", Condition(InDataSet, "PersonCode")).FirstOrDefault(), PersonGoneMessage);
					break;
				case "Gy_Person_QueryChangeAttribute":
					string count = Rows("PersonChange", "PersonCode", Condition(InDataSet, "PersonCode")).Count().ToString();
					OutDataSet.Tables.Add(OneRowTable(ReplyTableName, new string[] { "ChangeCount" }, count));
					break;
				case "Gy_PersonChange_Query":
					OutDataSet.Tables.Add(QueryChange(Condition(InDataSet, "PersonCode")));
					break;
				case "Gy_PersonTrainNote_Query":
					OutDataSet.Tables.Add(CopyRows(Table("PersonTrainNote"), Rows("PersonTrainNote", "PersonCode", Condition(InDataSet, "PersonCode")).OrderBy(r => Text(r, "TrainDate"), StringComparer.Ordinal)));
					break;
				case "Gy_PersonAssArchives_QueryAll":
					string personCode = Condition(InDataSet, "PersonCode");
					string sortCode = FirstValue(InDataSet, "ArSortCode");
					IEnumerable<DataRow> archives = Rows("PersonAssArchives", "PersonCode", personCode).Where(r => Text(r, "ArSortCode") == sortCode);
					OutDataSet.Tables.Add(CopyRows(Table("PersonAssArchives"), archives.OrderBy(r => Number(Text(r, "RsAssID")))));
					break;
				case "Gy_PersonAssArchives_QueryOne":
					DataRow archive = FindArchive(InDataSet, Condition(InDataSet, "RsAssID"));
					OutDataSet.Tables.Add(CopyRows(Table("PersonAssArchives"), archive == null ? new DataRow[0] : new DataRow[] { archive }));
					break;
				case "Gy_PersonAssArchives_Insert":
				case "Gy_PersonAssArchives_Update":
					message = SaveArchive(InDataSet, OutDataSet, objectCode == "Gy_PersonAssArchives_Insert");
					break;
				case "Gy_PersonAssArchives_Delete":
					message = DeleteRow(FindArchive(InDataSet, Condition(InDataSet, "RsAssID")), RecordGoneMessage);
					break;
				case "Sys_Security":
					message = CheckSecurity(InDataSet);
					break;
				default:
					message = "未知的对象编码[" + objectCode + "]！";
					break;
			}
			if (message != null)
				OutDataSet = ExceptionReply(message);
			OutDataSet.AcceptChanges();
			return message == null;
		}

		#endregion

		#region 职员

		// Staff by StopFlag, then narrowed by every LimitQueryCondition row that has a value.
		private DataTable QueryPerson(DataSet inDataSet)
		{
			string stopFlag = Condition(inDataSet, "StopFlag");
			DataTable table = PersonReply(AllRows("Person").Where(r => StopFlagMatch(r, stopFlag)));
			DataTable limits = inDataSet.Tables["LimitQueryCondition"];
			if (limits == null)
				return table;
			foreach (DataRow limit in limits.Rows)
			{
				string name = Text(limit, "Name");
				string value = Text(limit, "Value");
				if (value == "" || !table.Columns.Contains(name))
					continue;
				for (int i = table.Rows.Count - 1; i >= 0; i--)
				{
					if (!CellMatch(Text(table.Rows[i], name), value))
						table.Rows.RemoveAt(i);
				}
			}
			return table;
		}

		// Staff of a department and of every department below it.
		private DataTable QueryPersonByDept(DataSet inDataSet)
		{
			List<string> deptCodes = new List<string>();
			deptCodes.Add(Condition(inDataSet, "DeptCode"));
			for (int i = 0; i < deptCodes.Count; i++)
			{
				foreach (DataRow dept in Rows("Dept", "ParentCode", deptCodes[i]))
				{
					if (!deptCodes.Contains(Text(dept, "DeptCode")))
						deptCodes.Add(Text(dept, "DeptCode"));
				}
			}
			string stopFlag = Condition(inDataSet, "StopFlag");
			return PersonReply(AllRows("Person").Where(r => deptCodes.Contains(Text(r, "DeptCode")) && StopFlagMatch(r, stopFlag)));
		}

		// Insert or update of one staff row; an update with AutoChangeBill "1" also records a change.
		private string SavePerson(DataSet inDataSet, DataSet outDataSet, bool insert)
		{
			DataRow incoming = inDataSet.Tables[ReplyTableName].Rows[0];
			string personCode = Text(incoming, "PersonCode");
			DataRow stored = Rows("Person", "PersonCode", personCode).FirstOrDefault();
			if (insert && stored != null)
				return "职员编码[" + personCode + "]已存在！";
			if (!insert && stored == null)
				return PersonGoneMessage;
			if (insert)
			{
				stored = Table("Person").NewRow();
				Table("Person").Rows.Add(stored);
			}
			string oldDeptCode = Text(stored, "DeptCode");
			CopyIn(incoming, stored, false);
			if (!insert && Text(incoming, "AutoChangeBill") == "1")
			{
				DataRow change = Table("PersonChange").NewRow();
				change["PersonCode"] = personCode;
				change["ChangeDate"] = Text(incoming, "InductionTime");
				change["ChangeTypeCode"] = Text(incoming, "ChangeTypeCode");
				change["ChangeTypeName"] = Text(incoming, "ChangeTypeName");
				change["OldDeptCode"] = oldDeptCode;
				change["NewDeptCode"] = Text(incoming, "DeptCode");
				Table("PersonChange").Rows.Add(change);
			}
			Save();
			outDataSet.Tables.Add(PersonReply(new DataRow[] { stored }));
			return null;
		}

		// A staff reply: Person columns plus DeptName, in PersonCode order.
		private DataTable PersonReply(IEnumerable<DataRow> rows)
		{
			DataTable table = CopyRows(Table("Person"), rows.OrderBy(r => Text(r, "PersonCode"), StringComparer.Ordinal));
			table.Columns.Add("DeptName", typeof(string));
			foreach (DataRow row in table.Rows)
				row["DeptName"] = DeptName(Text(row, "DeptCode"));
			return table;
		}

		// A person's change records with the department names, in ChangeDate order.
		private DataTable QueryChange(string personCode)
		{
			DataTable table = CopyRows(Table("PersonChange"), Rows("PersonChange", "PersonCode", personCode).OrderBy(r => Text(r, "ChangeDate"), StringComparer.Ordinal));
			table.Columns.Add("OldDeptName", typeof(string));
			table.Columns.Add("NewDeptName", typeof(string));
			foreach (DataRow row in table.Rows)
			{
				row["OldDeptName"] = DeptName(Text(row, "OldDeptCode"));
				row["NewDeptName"] = DeptName(Text(row, "NewDeptCode"));
			}
			return table;
		}

		// "1": only stopped; "0": only not stopped; "": all.
		private static bool StopFlagMatch(DataRow row, string stopFlag)
		{
			return stopFlag == "" || (Text(row, "StopFlag") == "1") == (stopFlag == "1");
		}

		// Same date when both parse as dates; otherwise the cell contains the value, ignoring case.
		private static bool CellMatch(string cell, string value)
		{
			DateTime cellDate;
			DateTime valueDate;
			if (DateTime.TryParse(cell, CultureInfo.InvariantCulture, DateTimeStyles.None, out cellDate)
				&& DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out valueDate))
				return cellDate.Date == valueDate.Date;
			return cell.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private string DeptName(string deptCode)
		{
			DataRow dept = Rows("Dept", "DeptCode", deptCode).FirstOrDefault();
			return dept == null ? "" : Text(dept, "DeptName");
		}

		#endregion

		#region 职员附属档案

		// The archive row with that RsAssID in the category of the ArSortCode table.
		private DataRow FindArchive(DataSet inDataSet, string rsAssID)
		{
			string sortCode = FirstValue(inDataSet, "ArSortCode");
			return Rows("PersonAssArchives", "RsAssID", rsAssID).FirstOrDefault(r => Text(r, "ArSortCode") == sortCode);
		}

		// Insert (new RsAssID, replied in "CurrentID") or update of one archive row.
		private string SaveArchive(DataSet inDataSet, DataSet outDataSet, bool insert)
		{
			DataTable archives = Table("PersonAssArchives");
			DataRow incoming = inDataSet.Tables[ReplyTableName].Rows[0];
			string sortCode = FirstValue(inDataSet, "ArSortCode");
			string rsAssID = Text(incoming, "RsAssID");
			DataRow stored;
			if (insert)
			{
				rsAssID = (AllRows("PersonAssArchives").Select(r => Number(Text(r, "RsAssID"))).DefaultIfEmpty(0).Max() + 1).ToString();
				stored = archives.NewRow();
				archives.Rows.Add(stored);
			}
			else
			{
				stored = FindArchive(inDataSet, rsAssID);
				if (stored == null)
					return RecordGoneMessage;
			}
			CopyIn(incoming, stored, true);
			stored["RsAssID"] = rsAssID;
			stored["ArSortCode"] = sortCode;
			Save();
			if (insert)
				outDataSet.Tables.Add(OneRowTable("CurrentID", new string[] { "Name", "Value" }, "RsAssID", rsAssID));
			return null;
		}

		#endregion

		#region 权限

		// True when UserRight holds the pair of UserCode and SecurityKey.
		private string CheckSecurity(DataSet inDataSet)
		{
			string userCode = Condition(inDataSet, "UserCode");
			string securityKey = Condition(inDataSet, "SecurityKey");
			if (Rows("UserRight", "UserCode", userCode).Any(r => Text(r, "RightKey") == securityKey))
				return null;
			return "您没有[" + securityKey + "]的操作权限！";
		}

		#endregion

		#region 公用函数

		private DataTable Table(string tableName)
		{
			return data.Tables[tableName];
		}

		private IEnumerable<DataRow> AllRows(string tableName)
		{
			return Table(tableName).Rows.Cast<DataRow>();
		}

		// Rows of a data table whose column holds the value.
		private IEnumerable<DataRow> Rows(string tableName, string columnName, string value)
		{
			return AllRows(tableName).Where(r => Text(r, columnName) == value);
		}

		// A cell as trimmed text; "" when the row has no such column.
		private static string Text(DataRow row, string columnName)
		{
			return row.Table.Columns.Contains(columnName) ? ToText(row[columnName]).Trim() : "";
		}

		// Values are kept as strings; dates as "yyyy-MM-dd".
		private static string ToText(object value)
		{
			if (value is DateTime)
				return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static long Number(string text)
		{
			long number;
			return long.TryParse(text, out number) ? number : 0;
		}

		// The Value of the first row of a Name/Value table; "" when there is none.
		private static string FirstValue(DataSet inDataSet, string tableName)
		{
			DataTable table = inDataSet.Tables[tableName];
			return table == null || table.Rows.Count == 0 ? "" : Text(table.Rows[0], "Value");
		}

		// A QueryCondition value by name; "" when absent.
		private static string Condition(DataSet inDataSet, string name)
		{
			DataTable table = inDataSet.Tables["QueryCondition"];
			if (table == null)
				return "";
			DataRow row = table.Rows.Cast<DataRow>().FirstOrDefault(r => Text(r, "Name") == name);
			return row == null ? "" : Text(row, "Value");
		}

		// Copies the incoming row into a stored row; columns the table lacks are added or skipped.
		private static void CopyIn(DataRow source, DataRow target, bool addColumns)
		{
			foreach (DataColumn column in source.Table.Columns)
			{
				if (!target.Table.Columns.Contains(column.ColumnName))
				{
					if (!addColumns)
						continue;
					target.Table.Columns.Add(column.ColumnName, typeof(string));
				}
				target[column.ColumnName] = ToText(source[column]);
			}
		}

		// A reply table with the source table's columns and copies of the rows.
		private static DataTable CopyRows(DataTable source, IEnumerable<DataRow> rows)
		{
			DataTable table = source.Clone();
			table.TableName = ReplyTableName;
			foreach (DataRow row in rows)
				table.ImportRow(row);
			return table;
		}

		private static DataTable OneRowTable(string tableName, string[] columnNames, params object[] values)
		{
			DataTable table = new DataTable(tableName);
			foreach (string columnName in columnNames)
				table.Columns.Add(columnName, typeof(string));
			table.Rows.Add(values);
			return table;
		}

		private static DataSet ExceptionReply(string message)
		{
			DataSet outDataSet = new DataSet();
			outDataSet.Tables.Add(OneRowTable("Exception", new string[] { "Message" }, message));
			return outDataSet;
		}

		private string DeleteRow(DataRow row, string goneMessage)
		{
			if (row == null)
				return goneMessage;
			row.Table.Rows.Remove(row);
			Save();
			return null;
		}

		// Writes the data back, with the schema so empty tables keep their columns.
		private void Save()
		{
			data.AcceptChanges();
			data.WriteXml(dataFile, XmlWriteMode.WriteSchema);
		}

		#endregion
	}
}
