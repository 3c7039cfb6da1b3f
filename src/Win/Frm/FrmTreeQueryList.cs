/*
 * List window with a category tree on the left. QuerySortOperation fetches the category table and
 * rebuilds the tree under a root node from parent codes. It then runs QueryOperation with an
 * emptied condition to load the grid.
 */
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 带树的列表查询窗体：左为分类树，右为查询表格。
	/// </summary>
	public class FrmTreeQueryList : FrmGridList
	{
		public FrmTreeQueryList()
		{
			treeView1 = new TreeView();
			treeView1.Dock = DockStyle.Left;
			treeView1.Width = 220;
			treeView1.HideSelection = false;
			Controls.Add(treeView1);
			treeView1.BringToFront();
			// The grid is brought to the front last, so it docks after the tree and fills the
			// space to its right.
			gridQuery1.BringToFront();
			QueryCondition = new CreatorQueryConditionTable().Creator();
		}

		#region 属性
		protected TreeView treeView1 { get; private set; }

		//查询条件 (Name/Value)
		public DataTable QueryCondition { get; set; }

		public string ServerQuerySortOperationObjectCode { get; set; } = "";

		public string TreeRootName { get; set; } = "";

		public string TreeCodeFieldCode { get; set; } = "";

		public string TreeNameFieldCode { get; set; } = "";

		public string TreeParentFieldCode { get; set; } = "";

		public string TreeEndFlagFieldCode { get; set; } = "";

		public string TreeGridConnectCode { get; set; } = "";
		#endregion

		#region 查询
		/// <summary>
		/// 取分类表建树 (根节点无 Tag，各节点 Tag 为其编码)，再以空条件查询。
		/// </summary>
		public void QuerySortOperation()
		{
			DataSet OutDataSet;
			if (!StaticVariable.sZENLEREXWebService.Execute(new AccessDataSet().CreatInDataSet(ServerQuerySortOperationObjectCode), out OutDataSet))
			{
				MessageWindow.Show(OutDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			treeView1.Nodes.Clear();
			TreeNode Root = treeView1.Nodes.Add(TreeRootName);
			// The first returned table is read, and rows whose trimmed parent code is empty become
			// the root's children.
			AddTreeNodes(Root, OutDataSet.Tables[0], "");
			treeView1.ExpandAll();
			// Clear removes the condition rows but keeps the Name/Value columns, so the query is
			// sent with no conditions.
			QueryCondition.Clear();
			QueryOperation();
		}

		private void AddTreeNodes(TreeNode Parent, DataTable Table, string ParentCode)
		{
			foreach (DataRow Row in Table.Rows)
			{
				if (Row[TreeParentFieldCode].ToString().Trim() != ParentCode)
					continue;
				TreeNode Node = Parent.Nodes.Add(Row[TreeNameFieldCode].ToString().Trim());
				Node.Tag = Row[TreeCodeFieldCode].ToString().Trim();
				// A row whose end flag is "1" is a leaf and is not searched for children. Each
				// level rescans the whole table.
				if (Row[TreeEndFlagFieldCode].ToString().Trim() != "1")
					AddTreeNodes(Node, Table, Node.Tag.ToString());
			}
		}

		/// <summary>
		/// 以 QueryCondition 查询并填充表格。
		/// </summary>
		public void QueryOperation()
		{
			DataSet InDataSet = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			// QueryCondition must not be null, and a copy is sent so the form's table stays free
			// of the request DataSet.
			InDataSet.Tables.Add(QueryCondition.Copy());
			ExecuteQuery(InDataSet);
		}
		#endregion
	}
}
