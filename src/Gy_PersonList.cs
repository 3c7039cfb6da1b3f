/*
 * A person list window with a department tree beside a query grid. Toolbar clicks and keyboard
 * shortcuts pass a permission check and then dispatch to browse, copy, add, query and refresh
 * actions. Browse, copy and add open Gy_PersonEdit with a copy of the browse-row condition and the
 * shared result table. Queries copy the condition form's tables into an input DataSet, send it
 * through StaticVariable.sZENLEREXWebService.Execute, and fill the grid from the named result
 * table. Row_Changed and Row_RowDeleting keep the grid in step with later changes to that table,
 * and sStopFlag carries the last dialog's stop flag into department queries.
 */
using System;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Rs
{
	/// <summary>
	/// LbxxManage:列表查询窗口。(包含树表)。
	/// </summary>
	public partial class Gy_PersonList : ZENLEREX.Win.Frm.FrmTreeQueryList
	{
		/// <summary>
		/// Quick-locate input found by name on load; the TextChanged event of its inner text box
		/// drives QuickFindOperation.
		/// </summary>
		private ZENLEREX.Win.UserControl.MyInputText _tQuickLocate;
		/// <summary>
		/// Trimmed value of the StopFlag condition from the last confirmed query dialog. It stays
		/// empty until then and is added to every department-node query.
		/// </summary>
		private string sStopFlag = "";
		
		//---------------------------------------------------------
		//构造函数。
		//---------------------------------------------------------
		public Gy_PersonList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 当前数据集操作。
		/// </summary>
		private System.Data.DataSet InDataSet;
		/// <summary>
		/// Conditions from the last confirmed query dialog; the refresh path resends its tables and
		/// returns early while it is still null.
		/// </summary>
		private System.Data.DataSet dsQueryCondition;

		#region 窗体相关处理函数

		/// <summary>
		/// Opens the edit form in add mode (OperationState 0, Copy left unset). Inside an MDI
		/// parent it is shown modelessly as a child window; otherwise it blocks as a modal dialog.
		/// </summary>
		private void AddRowOperation()
		{
			//设定浏览行数据。
			UpdateBrowseRowQueryCondition();
			Gy_PersonEdit	DataInputForm = new Gy_PersonEdit();
			DataInputForm.QueryCondition = this.BrowseRowQueryCondition.Copy();
			DataInputForm.QueryData = this.QueryReturnTable;
			DataInputForm.OperationState = 0;
			if (this.MdiParent != null)
			{
				DataInputForm.MdiParent = this.MdiParent;
				DataInputForm.Show();
			}
			else
			{
				DataInputForm.ShowDialog();
			}
		}

		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// There is nothing to browse when the grid holds only fixed rows or the current row is
			// the last fixed row; e.g. with 1 fixed row, Rows.Count 1 or Row 0 returns at once.
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || gridQuery1.Row == this.gridQuery1.Rows.Fixed-1) return;
			//设定浏览行数据。
			UpdateBrowseRowQueryCondition();
			// The edit form gets a copy of the browse-row condition and the whole result table so it can
			// move between records; OperationState is 2 for browse and 0 for a copy.
			Gy_PersonEdit	DataInputForm = new Gy_PersonEdit();
			// true only from the copy button or Ctrl+C.
			DataInputForm.Copy=Copy;
			DataInputForm.QueryCondition = this.BrowseRowQueryCondition.Copy();
			DataInputForm.OperationState = OperationState;
			DataInputForm.QueryData = this.QueryReturnTable;
			if (this.MdiParent != null)
			{
				DataInputForm.MdiParent = this.MdiParent;
				DataInputForm.Show();
			}
			else
			{
				DataInputForm.ShowDialog();
			}
		}

		private void QueryButtonOperation(bool bShowDialog)
		{	
			// A fresh input DataSet is built on every call, so the condition tables appended below
			// never pile up across queries.
			InDataSet = new AccessDataSet().CreatInDataSet("Gy_Person_QueryCondition");
			gridQuery1.ShowSheetObjName = "BillCount";
			if(bShowDialog)
			{
				Gy_PersonQC QueryConditionForm= new Gy_PersonQC();
				// Modal; QueryCondition is read only after the dialog closes, and a null value
				// leaves the grid and the stored conditions untouched.
				QueryConditionForm.ShowDialog();
			
				if(QueryConditionForm.QueryCondition!=null)
				{	
					dsQueryCondition = QueryConditionForm.QueryCondition;
					// Looks for the row named StopFlag; if there is none, sStopFlag keeps its
					// previous value.
					for(int i=0;i<dsQueryCondition.Tables["QueryCondition"].Rows.Count;i++)
					{
						if(dsQueryCondition.Tables["QueryCondition"].Rows[i]["Name"].ToString()=="StopFlag")
						{
							sStopFlag = dsQueryCondition.Tables["QueryCondition"].Rows[i]["Value"].ToString().Trim();
							break;
						}
					}
					// Each table is copied because a DataTable can belong to only one DataSet; the
					// originals stay in dsQueryCondition for refresh.
					int jj=QueryConditionForm.QueryCondition.Tables.Count;
					for(int i=0;i<jj;i++)
					{
						DataTable myTable= QueryConditionForm.QueryCondition.Tables[i].Copy();
						InDataSet.Tables.Add(myTable);
					}
                    DataSet myQueryCondition = null;
					// Execute reports success through its return value; on false nothing on the
					// form changes.
					if(InDataSet!=null&&StaticVariable.sZENLEREXWebService.Execute(InDataSet,out myQueryCondition))
					{
						// When the named result table is absent, the first row of the Exception
						// table supplies the error text shown below.
						QueryReturnTable =myQueryCondition.Tables[this.QueryReturnTableName];
						if (QueryReturnTable!=null)
						{
							#region 数合计处理
							DataTable TableSum =null;
							if (gridQuery1.SumLabel.Trim()!=string.Empty)
							{
								// With a sum label the grid is filled from this copy, so the copy
								// and the original both get the same change handlers.
								TableSum=QueryReturnTable.Copy();
								TableSum.RowChanged += new DataRowChangeEventHandler(Row_Changed);
								TableSum.RowDeleting += new DataRowChangeEventHandler(Row_RowDeleting);
							}
							#endregion
							// These handlers mirror later adds, edits and deletions of result rows
							// into gridQuery1.
							QueryReturnTable.RowChanged+=new DataRowChangeEventHandler(Row_Changed);
							QueryReturnTable.RowDeleting+=new DataRowChangeEventHandler(Row_RowDeleting);
							// A GridTitleDynamic table adds its columns to the grid; without one,
							// styles are reset only when IFColsChanged is set.
							DataTable myDataTable = myQueryCondition.Tables["GridTitleDynamic"];
							if(myDataTable!=null)
								gridQuery1.AddColumns(myDataTable);
							else
							{
								if(gridQuery1.IFColsChanged==true)
								{
									gridQuery1.StylesInitialize();
								}
							}
							//直接通过数据集填充表格。。。
							if (gridQuery1.SumLabel.Trim()!=string.Empty)
								gridQuery1.DataInitialize(TableSum);
							else
								gridQuery1.DataInitialize(QueryReturnTable);
                            ((HLabel)CommonFunction.FindControl(this, "BillCount")).Text = QueryReturnTable.Rows.Count.ToString();

						}
						else{
							// The grid keeps its previous rows and the error appears in a message
							// box.
							MessageWindow.Show(myQueryCondition.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			else//直接下载上次操作
			{
				// Refresh path: resends copies of the last dialog's condition tables without
				// reopening the dialog, and returns without querying if no query was ever
				// confirmed.
				if(InDataSet!=null)
				{
					if (dsQueryCondition != null)
					{
						int jj=dsQueryCondition.Tables.Count;
						for(int i=0;i<jj;i++)
						{
							DataTable myTable= dsQueryCondition.Tables[i].Copy();
							InDataSet.Tables.Add(myTable);
						}
					}
					else return;
                    DataSet myQueryCondition = null;
					if(StaticVariable.sZENLEREXWebService.Execute(InDataSet,out myQueryCondition))
					{
						// The results are handled the same way as in the dialog path above.
						QueryReturnTable =myQueryCondition.Tables[this.QueryReturnTableName];
						if (QueryReturnTable!=null)
						{
							#region 数合计处理
							DataTable TableSum =null;
							if (gridQuery1.SumLabel.Trim()!=string.Empty)
							{
								TableSum=QueryReturnTable.Copy();
								TableSum.RowChanged += new DataRowChangeEventHandler(Row_Changed);
								TableSum.RowDeleting += new DataRowChangeEventHandler(Row_RowDeleting);
							}
							#endregion
							QueryReturnTable.RowChanged+=new DataRowChangeEventHandler(Row_Changed);
							QueryReturnTable.RowDeleting+=new DataRowChangeEventHandler(Row_RowDeleting);
							DataTable myDataTable = myQueryCondition.Tables["GridTitleDynamic"];
							if(myDataTable!=null)
								gridQuery1.AddColumns(myDataTable);
							else
							{
								if(gridQuery1.IFColsChanged==true)
								{
									gridQuery1.StylesInitialize();
								}
							}
							//直接通过数据集填充表格。。。
							if (gridQuery1.SumLabel.Trim()!=string.Empty)
								gridQuery1.DataInitialize(TableSum);
							else
								gridQuery1.DataInitialize(QueryReturnTable);
                            ((HLabel)CommonFunction.FindControl(this, "BillCount")).Text = QueryReturnTable.Rows.Count.ToString();

						}
						else{
							MessageWindow.Show(myQueryCondition.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Change actions are delegated to CommonProcess with the browse-row condition. Add actions
		/// append one grid row at the configured data height and copy each matching field from the
		/// new DataRow.
		/// </summary>
		private void Row_Changed(object sender, DataRowChangeEventArgs e)
		{
			if(e.Action==DataRowAction.Change)
			{
				CommonProcess myprocess=new CommonProcess();
				myprocess.UpdateQueryGridRow(gridQuery1,this.BrowseRowQueryCondition,e);
			}
			else if(e.Action==DataRowAction.Add)//新增行的创建。
			{
				gridQuery1.Rows.Count = gridQuery1.Rows.Count + 1;
				int iCols = gridQuery1.Cols.Count;
				// Columns from the fixed count onward are filled; a column whose field is missing
				// from the row stays empty.
				int iHeadRows = gridQuery1.Cols.Fixed;
				int ActRow = gridQuery1.Rows.Count - 1;
				gridQuery1.Rows[ActRow].Height = gridQuery1.DataRowHeigth;
				int DataType=0;
				string FieldsName="";
				for(int i=iHeadRows;i<iCols;i++)
				{
					// Per the branch comments, DataType 0 is text, 1 and 2 are numeric, and any
					// other value is a date.
					DataType = gridQuery1.Colmns[gridQuery1.Cols[i].Name].DataType;
					FieldsName = gridQuery1.Colmns[gridQuery1.Cols[i].Name].FieldsName;
					if(e.Row.Table.Columns.Contains(FieldsName))
					{
						if(DataType==0)//文本类型
						{
							gridQuery1[ActRow,i] = e.Row[FieldsName].ToString().TrimEnd();
						}
						else if (DataType==1||DataType==2)//数字类型
						{
							// With ZeroClear, a numeric value that parses to 0 leaves the cell
							// null. For example, "0.00" shows blank and "12.5" shows 12.5, while
							// an empty string writes nothing.
							if (gridQuery1.ZeroClear)
							{
								if (e.Row[FieldsName].ToString().Trim()!="")
									if (decimal.Parse(e.Row[FieldsName].ToString())==0)
										gridQuery1[ActRow,i] = null;
									else
										gridQuery1[ActRow,i] = e.Row[FieldsName];
							}
							else
								gridQuery1[ActRow,i] = e.Row[FieldsName];
						}
						else//日期类型
							gridQuery1[ActRow,i] = e.Row[FieldsName];
					}
				}
			}
		}

		/// <summary>
		/// Deletions are handled entirely by CommonProcess, using the browse-row condition.
		/// </summary>
		private void Row_RowDeleting(object sender, DataRowChangeEventArgs e)
		{
			CommonProcess myprocess=new CommonProcess();
			myprocess.DeleteQueryGridRow(gridQuery1,this.BrowseRowQueryCondition,e);
		}

		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation(2,false);
		}


		/// <summary>
		/// Buttons without a Tag, such as the separators, are ignored, and a failed permission
		/// check stops the action before dispatch. Refresh reuses the last conditions, while Query
		/// reopens the dialog.
		/// </summary>
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag==null)return;	
            if (!SecurityOperation(sender, e.Button.Tag.ToString()))
            {
                return;
            }switch (e.Button.Tag.ToString())
			{
				case "CopyButton":
					BrowseRowOperation(0,true);
					break;
				case "AddButton":
					AddRowOperation();
					break;
				case "BrowseButton":
					BrowseRowOperation(2,false);
					break;
				case "RefreshButton":
					QueryButtonOperation(false);
					break;
				case "SysHelpButton":
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					this.Close();
					break;
				case "QueryButton":
					QueryButtonOperation(true);
					break;
			}
		}

		/// <summary>
		/// Each shortcut first checks that a toolbar button is enabled. F5 and Ctrl+C repeat the
		/// toolbar's permission check, and Ctrl+F opens the query dialog when BrowseButton is
		/// enabled.
		/// </summary>
		private void Gy_PersonList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F5:
				{
					if (this.AddButton.Enabled)
                    {
                        if (!SecurityOperation(sender, AddButton.Tag.ToString()))
                        {
                            return;
                        }
						AddRowOperation();	
					}
					break;
				}
				case Keys.F:
				{
					if ((ModifierKeys & Keys.Control)==Keys.Control && this.BrowseButton.Enabled)
					{
						QueryButtonOperation(true);	
					}
					break;
				}
				case Keys.C:
				{
					if ((ModifierKeys & Keys.Control)==Keys.Control && this.CopyButton.Enabled)
					{
                        if (!SecurityOperation(sender, CopyButton.Tag.ToString()))
                        {
                            return;
                        }
						BrowseRowOperation(0,true);	
					}
					break;
				}
			}
		}
        /// <summary>
        /// Only CopyButton and AddButton are gated, both by the Rs_PersonBill_Edit right through
        /// CommonFunction.Security; an empty key and every other button pass.
        /// </summary>
        private bool SecurityOperation(Object sender, string KeyString)
        {
            if (KeyString == "")
            {
                return true;
            }
            else
            {
                string keystring = "Rs_PersonBill_Edit";
                switch (KeyString)
                {
                    case "CopyButton":
                        return CommonFunction.Security(keystring);
                    case "AddButton":
                        return CommonFunction.Security(keystring);
                    default:
                        return true;
                }
            }
        }
		#endregion

		#region 自定义处理函数

		//人员调动情况查询
		private void _ChangeButton_Click(object sender, EventArgs e)
		{
			// Uses the same empty-grid guard as BrowseRowOperation, then passes the current row's
			// PersonCode and PersonName to a modal change-history list.
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || gridQuery1.Row == this.gridQuery1.Rows.Fixed-1) return;
			Gy_PersonChangeList aChangeForm = new Gy_PersonChangeList();
			Gy_PersonChangeList ChangeQueryForm= aChangeForm as Gy_PersonChangeList;
			ChangeQueryForm.PersonCode =gridQuery1[gridQuery1.Row,"PersonCode"].ToString().Trim();
			ChangeQueryForm.PersonName =gridQuery1[gridQuery1.Row,"PersonName"].ToString().Trim();
			ChangeQueryForm.ShowDialog();
		}

		/// <summary>
		/// Mirrors _ChangeButton_Click but opens the training-record list instead.
		/// </summary>
		private void _TrainNoteButton_Click(object sender, EventArgs e)
		{
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || gridQuery1.Row == this.gridQuery1.Rows.Fixed-1) return;
			Gy_PersonTrainNoteList aTrainNoteForm = new Gy_PersonTrainNoteList();
			Gy_PersonTrainNoteList QueryForm= aTrainNoteForm as Gy_PersonTrainNoteList;
			QueryForm.PersonCode =gridQuery1[gridQuery1.Row,"PersonCode"].ToString().Trim();
			QueryForm.PersonName =gridQuery1[gridQuery1.Row,"PersonName"].ToString().Trim();
			QueryForm.ShowDialog();
		}

		/// <summary>
		/// Controls are looked up by name and cast without checks, so QuickLocate, ChangeButton and
		/// TrainNoteButton must each exist. QuerySortOperation then runs the initial query.
		/// </summary>
		private void Gy_PersonList_Load(object sender, EventArgs e)
		{
            _tQuickLocate = (ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "QuickLocate");
			_tQuickLocate.myTextBox1.baseTextBox1.TextChanged +=new EventHandler(tQuickLocate_TextChanged);

			System.Windows.Forms.Button myButton;
            myButton = (System.Windows.Forms.Button)CommonFunction.FindControl(this, "ChangeButton");
			myButton.Click +=new EventHandler(_ChangeButton_Click);
			myButton.BringToFront();
			
			myButton = (System.Windows.Forms.Button)CommonFunction.FindControl(this, "TrainNoteButton");
			myButton.Click +=new EventHandler(_TrainNoteButton_Click);
			myButton.BringToFront();

			QuerySortOperation();//系统初始化查询
		}

		//选中节点的时候产生的事件
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Nodes without a Tag trigger no query.
			if (e.Node.Tag!=null)
			{
				ServerQueryOperationObjectCode = "Gy_PersonByDept_QueryCondition";	
				// Clearing first means conditions from the dialog, other than the StopFlag value,
				// do not carry into department queries.
				QueryCondition.Clear();
				System.Data.DataRow dr=QueryCondition.NewRow();
				dr["Name"]="DeptCode";
				dr["Value"]=e.Node.Tag.ToString();
				QueryCondition.Rows.Add(dr);
				dr=QueryCondition.NewRow();
				dr["Name"]="StopFlag";
				dr["Value"]=sStopFlag;
				QueryCondition.Rows.Add(dr);
				QueryOperation();
                ((HLabel)CommonFunction.FindControl(this, "BillCount")).Text = QueryReturnTable.Rows.Count.ToString();
			}
		}

		//快速定位
		private void tQuickLocate_TextChanged(object sender, EventArgs e)
		{
			// The match reads the PersonName column, and column index 6 is where the cursor lands.
			QuickFindOperation(6,"PersonName");
		}
			
		//输入条件后查询出所要查找的记录
		private void QuickFindOperation(int iColNameIndex,string sColName)
		{
			// Both sides are upper-cased, so matching ignores case. A row matches when its value,
			// or CommonFunction.GetFirstLetter of it, starts with the input; e.g. input "zh" is
			// compared as "ZH". The first match from the top becomes TopRow and the current row,
			// and an empty input matches the first non-null row.
			string sPersonName=_tQuickLocate.Text.ToString().Trim().ToUpper();
			int iActRow = this.gridQuery1.Rows.Count;
			if (iActRow > this.gridQuery1.Rows.Fixed)
			{
				for (int i=this.gridQuery1.Rows.Fixed;i<=iActRow-1;i++)
				{
					if (this.gridQuery1[i,sColName] != null)
					{
						string sPersonCode=this.gridQuery1[i,sColName].ToString().Trim().ToUpper();
						if (sPersonCode.StartsWith(sPersonName) || CommonFunction.GetFirstLetter(sPersonCode).StartsWith(sPersonName))
						{
							this.gridQuery1.TopRow = i;
							this.gridQuery1.Row =  i;
							this.gridQuery1.Col = iColNameIndex;
							break;
						}
					}
				}
			}
		}
		#endregion

	}
}
