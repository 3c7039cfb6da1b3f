/*
 * Edit form for one associated-archive record of a person. The archive list opens it in insert
 * (state 0), update (1) or browse (2) mode, or as a copy. On load it fetches the record through
 * QueryOperation unless it is a plain insert. It then writes the person code, name and archive
 * category from its properties onto the input controls. Saving goes to the insert or update server
 * object depending on the state, and every request also carries the ArSortCode table. After a save
 * it re-reads the record and hands it to UpdateQueryData, but only when a QueryData table was
 * supplied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;  

namespace ZENLEREX.Client.Rs
{
	public class Gy_PersonAssArchivesEdit : FrmCommonlyInput
	{
		private System.ComponentModel.Container components = null;
		public Gy_PersonAssArchivesEdit()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.Location = new System.Drawing.Point(312, 16);
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// SaveButton
			// 
			this.SaveButton.Location = new System.Drawing.Point(232, 16);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// Gy_PersonAssArchivesEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(410, 271);
			this.Name = "Gy_PersonAssArchivesEdit";
			this.QueryConditionObjectCode = "RsAssID";
			this.ServerInsertOperationObjectCode = "Gy_PersonAssArchives_Insert";
			this.ServerQueryOperationObjectCode = "Gy_PersonAssArchives_QueryOne";
			this.ServerUpdateOperationObjectCode = "Gy_PersonAssArchives_Update";
			this.Text = "FrmCommonlyInput---新增";
			this.Load += new System.EventHandler(this.Gy_PersonAssArchivesEdit_Load);
			this.OperationStateChange += new System.EventHandler(this.Gy_PersonAssArchivesEdit_OperationStateChange);

		}
		#endregion

		#region 自定义属性
		/// <summary>
		/// Set by the opening list before the form is shown; GetPersonInfo copies it into the
		/// PersonCode input control.
		/// </summary>
		private string _PersonCode = string.Empty;
		[CategoryAttribute("新增"),DescriptionAttribute("职员编码")]
		public String PersonCode
		{
			get{ return _PersonCode;}
			set{_PersonCode = value;}
		}

		private string _PersonName = string.Empty;
		[CategoryAttribute("新增"),DescriptionAttribute("职员名称")]
		public String PersonName
		{
			get{ return _PersonName;}
			set{_PersonName = value;}
		}

		/// <summary>
		/// Archive category chosen in the list; QueryOperation and SaveOperation send it as the
		/// ArSortCode table, and GetPersonInfo shows it.
		/// </summary>
		private string _ArSortCode = string.Empty;
		[CategoryAttribute("新增"),DescriptionAttribute("相关档案类别")]
		public String ArSortCode
		{
			get{ return _ArSortCode;}
			set{_ArSortCode = value;}
		}

		#endregion	
		
		#region FrmCommonlyInput 重载函数

		/// <summary>
		/// Validates the inputs first. It builds the request from the insert object code in state 0
		/// or the update object code in state 1, then fills it from the input controls. Returns
		/// true only when the web service call succeeds.
		/// </summary>
		private bool SaveOperation()
		{
			if(!CommonlyInputDataValidity())
				return false;
			
			bool Flag = false;
			System.Data.DataSet SaveDataSet = null;
			if(base.OperationState == 0)
			{
				SaveDataSet = new AccessDataSet().CreatInDataSet(base.ServerInsertOperationObjectCode);	
				CommonlyInputGetData(SaveDataSet);
			}
			if(base.OperationState == 1)
			{
				SaveDataSet = new AccessDataSet().CreatInDataSet(base.ServerUpdateOperationObjectCode);	
				CommonlyInputGetData(SaveDataSet);
			}	
			Gy_PersonAddArSortCode SortCodeAdder = new Gy_PersonAddArSortCode();
			// The category travels as its own table alongside the record data.
			SaveDataSet.Tables.Add(SortCodeAdder.AddArSortCode(ArSortCode));
			System.Data.DataSet DataSetReturn;
			// On failure, the message shown to the user comes from the service's Exception table.
			if(StaticVariable.sZENLEREXWebService.Execute(SaveDataSet,out DataSetReturn))
			{
				// In insert mode the server returns the new key in a CurrentID table. It is
				// written into RsAssID, the column named by this form's QueryConditionObjectCode,
				// before the refresh below.
				if(OperationState == 0)
					CommonFunction.FindControl(this,"RsAssID").Text = DataSetReturn.Tables["CurrentID"].Rows[0]["Value"].ToString();
				
				// With a QueryData table supplied, rebuilds the condition, re-reads the saved
				// record and passes its MainTableName table to UpdateQueryData.
				if(QueryData != null)
				{
					UpdateQueryCondition();
					System.Data.DataSet TempDataSetInfo;
					if(QueryOperation(ServerQueryOperationObjectCode,out TempDataSetInfo))
						UpdateQueryData(TempDataSetInfo.Tables[MainTableName]);
				}
				Flag = true;	
				MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);	
			}	
			else
				MessageWindow.Show(DataSetReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);	
			return Flag;	
		}

		/// <summary>
		/// Loads the record into the controls. An empty main table is reported as a deleted record,
		/// and false is returned so Load can block further input.
		/// </summary>
		private bool BrowseOperation()
		{
			System.Data.DataSet TempDataSet;
			if(QueryOperation(ServerQueryOperationObjectCode,out TempDataSet))
			{
				if(TempDataSet.Tables[MainTableName].Rows.Count == 0)
				{
					MessageWindow.Show("当前记录已被删除！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);	
					return false;
				}
				CommonlyInputBrowseData(TempDataSet);			
				return true;
			}
			else
				return false;
		}
	
		/// <summary>
		/// Sends the QueryCondition table plus the category to the given server object.
		/// QueryCondition is removed before the temporary DataSet is disposed because a DataTable
		/// can belong to only one DataSet, and the same table is added again on the next query.
		/// </summary>
		private bool QueryOperation(string ObjectCode,out System.Data.DataSet OutDataSet)
		{
			System.Data.DataSet InDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);	
			InDataSet.Tables.Add(QueryCondition);
			//传入档案类别
			Gy_PersonAddArSortCode SortCodeAdder = new Gy_PersonAddArSortCode();
			InDataSet.Tables.Add(SortCodeAdder.AddArSortCode(ArSortCode));
			bool Flag = StaticVariable.sZENLEREXWebService.Execute(InDataSet,out OutDataSet);
			if(Flag == false)
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet.Dispose();
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);	
				return false;
			}
			else
			{
				InDataSet.Tables.Remove("QueryCondition");
				InDataSet.Dispose();
				return true;
			}
		}
		#endregion

		#region 控件事件
		private void Gy_PersonAssArchivesEdit_Load(object sender, System.EventArgs e)
		{
			// States 1 and 2 and copy mode need the existing record; if it cannot be loaded,
			// IsAllowOperation is cleared.
			if(this.OperationState == 1 || this.OperationState == 2 || this.Copy == true) 
				if(!this.BrowseOperation())
					this.IsAllowOperation = false;
			// Runs after browsing, so the person and category fields show the property values over
			// any loaded ones.
			GetPersonInfo();
			
		}
	
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// A successful insert keeps the form open in state 0 and restores the person fields
			// for the next entry; a successful update closes it.
			if(SaveOperation())
				if(OperationState == 0)
				{
					OperationState = 0;
					GetPersonInfo();
				}
				else
					Close();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		private void Gy_PersonAssArchivesEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// Browse mode (2) is read-only, so saving is disabled.
			if(OperationState == 2)
			{
				SaveButton.Enabled = false;
			}
		}
		#endregion	
		
		private void GetPersonInfo()
		{
			CommonFunction.FindControl(this,"PersonCode").Text = PersonCode;
			CommonFunction.FindControl(this,"PersonName").Text = PersonName;	
			CommonFunction.FindControl(this,"ArSortCode").Text = ArSortCode;	
			// The person fields are disabled, so the record stays tied to the person the list
			// supplied.
			CommonFunction.FindControl(this,"PersonCode").Enabled = false;
			CommonFunction.FindControl(this,"PersonName").Enabled = false;
		}
	}
}
