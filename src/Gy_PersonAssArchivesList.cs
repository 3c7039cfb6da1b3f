/*
 * Lists one person's associated archive records for the category selected in the ArSortCode combo
 * box, and opens Gy_PersonAssArchivesEdit to add, copy, update or browse them. Each combo row
 * carries a GridCode, which Requery uses to restyle the grid, and a GroupInputCode, which becomes
 * the edit form's input layout. Every request adds the category as an ArSortCode table, and
 * queries also filter on PersonCode. Toolbar clicks and the F5, F3 and Ctrl+C shortcuts pass
 * through SecurityOperation before acting. StopFlag disables the editing buttons when the form
 * loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Rs
{
	public class Gy_PersonAssArchivesList : FrmList
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		/// <summary>
		/// Separator buttons carry no Tag, so BaseSettoolBar_ButtonClick ignores them.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.ComponentModel.IContainer components = null;

		public Gy_PersonAssArchivesList()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Gy_PersonAssArchivesList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Size = new System.Drawing.Size(720, 341);
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.BrowseButton,
																						   this.CopyButton,
																						   this.AddButton,
																						   this.UpdateButton,
																						   this.DelButton,
																						   this.toolBarButton5,
																						   this.RefreshButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1536, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(720, 62);
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一条记录(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
			// 
			// Gy_PersonAssArchivesList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "RsAssID";
			this.ClientSize = new System.Drawing.Size(720, 445);
			this.InputControlsStylesCode = "Gy_PersonAssArchivesList";
			this.Name = "Gy_PersonAssArchivesList";
			this.ServerDelOperationObjectCode = "Gy_PersonAssArchives_Delete";
			this.ServerQueryOperationObjectCode = "Gy_PersonAssArchives_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.Gy_PersonAssArchivesList_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Gy_PersonAssArchivesList_KeyDown);
			this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.Gy_PersonAssArchivesList_InputComboBoxSelectedIndexChanged);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion

		#region 自定义属性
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
		/// When true, Load disables copy, update, add and delete, leaving browse, refresh, help and
		/// exit.
		/// </summary>
		private bool _StopFlag = false;
		[CategoryAttribute("新增"),DescriptionAttribute("减少")]
		public bool StopFlag
		{
			get{ return _StopFlag;}
			set{_StopFlag = value;}
		}
		#endregion	
	
		#region 按钮操作
		//新增一条记录
		private void AddRowOperation()
		{
			InputComboBox TempInputComboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			DataView TempDataView = (DataView)TempInputComboBox.DataSource;
			// With no category selected, no edit form opens.
			if(TempInputComboBox.Value.ToString().Trim() == "")
				return;
			Gy_PersonAssArchivesEdit TempForm = new Gy_PersonAssArchivesEdit();
			// The combo's DataSource is a DataView indexed by SelectedIndex; that row's
			// GroupInputCode picks the edit form's input layout.
			TempForm.InputControlsStylesCode = TempDataView[TempInputComboBox.SelectedIndex]["GroupInputCode"].ToString().Trim();
			TempForm.ArSortCode = TempInputComboBox.Value.ToString().Trim();
			TempForm.PersonCode = PersonCode;
			TempForm.PersonName = PersonName;
			// Becomes the edit form's QueryData, which it passes on to UpdateQueryData after a
			// save.
			TempForm.QueryData = QueryReturnTable;
			TempForm.OperationState = 0;
			// Inside an MDI parent the form opens as a non-modal child; otherwise it opens as a
			// modal dialog.
			if(MdiParent != null)
			{
				TempForm.MdiParent = MdiParent;
				TempForm.Show();
			}
			else
				TempForm.ShowDialog();
		}

		//浏览当前行
		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// Returns when the grid has only fixed rows or the cursor is on the last fixed row.
			// For example, with one fixed row, a Count of 1 means no data and Row 0 is the header.
			if(this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
				return;
			InputComboBox TempInputComboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			DataView TempDataView = (DataView)TempInputComboBox.DataSource;
			if(TempInputComboBox.Value.ToString().Trim() == "")
				return;
			// Refreshes the base class's BrowseRowQueryCondition before its copy is handed over
			// below.
			UpdateBrowseRowQueryCondition();
			Gy_PersonAssArchivesEdit TempForm = new Gy_PersonAssArchivesEdit();
			TempForm.InputControlsStylesCode = TempDataView[TempInputComboBox.SelectedIndex]["GroupInputCode"].ToString().Trim();
			TempForm.ArSortCode = TempInputComboBox.Value.ToString().Trim();
			TempForm.PersonCode = PersonCode;
			TempForm.PersonName = PersonName;
			TempForm.Copy = Copy;
			// Each edit form gets its own copy, because its QueryOperation adds the table to a
			// DataSet of its own.
			TempForm.QueryCondition = BrowseRowQueryCondition.Copy();
			TempForm.OperationState = OperationState;			
			TempForm.QueryData = QueryReturnTable;
			if(MdiParent != null)
			{
				TempForm.MdiParent = MdiParent;
				TempForm.Show();
			}
			else
				TempForm.ShowDialog();
		}

		//删除一条记录
		private void DeleteButtonOperation()
		{
			InputComboBox TempInputComboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			DataView TempDataView = (DataView)TempInputComboBox.DataSource;
			if(TempInputComboBox.Value.ToString().Trim() == "")
				return;
			// The delete request built here holds only the category table; the base class's
			// DeleteOperation receives it.
			System.Data.DataSet InDataSet = new System.Data.DataSet();
			Gy_PersonAddArSortCode SortCodeAdder = new Gy_PersonAddArSortCode();
			InDataSet.Tables.Add(SortCodeAdder.AddArSortCode(TempInputComboBox.Value.ToString().Trim()));
			DeleteOperation(InDataSet);	
		}		
		#endregion
		
		#region 控件事件
		private void Gy_PersonAssArchivesList_Load(object sender, System.EventArgs e)
		{
			CommonFunction.FindControl(this,"PersonCode").Text = PersonCode;
			CommonFunction.FindControl(this,"PersonName").Text = PersonName;
			if (StopFlag)
			{
				CopyButton.Enabled =false;
				UpdateButton.Enabled =false;
				AddButton.Enabled =false;
				DelButton.Enabled=false;
			}
			// Load ends with a query, so the grid is filled for the combo's current category.
			Requery();
		}

		/// <summary>
		/// A double-click browses (state 2) without going through SecurityOperation.
		/// </summary>
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation(2,false);
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag == null)
				return;
			if(!SecurityOperation(sender,e.Button.Tag.ToString())) return;
			// Copy opens state 0 with Copy set, so the edit form loads the current row; update
			// uses state 1 and browse uses state 2.
			switch(e.Button.Tag.ToString())
			{
				case "CopyButton": BrowseRowOperation(0,true);break;
				case "AddButton": AddRowOperation();break;
				case "UpdateButton": BrowseRowOperation(1,false);break;
				case "BrowseButton": BrowseRowOperation(2,false);break;
				case "DelButton": DeleteButtonOperation();break;
				case "RefreshButton": Requery();break;
				case "SysHelpButton": SendKeys.Send("{F1}");break;
				case "ExitButton": Close();break;
			}
		}

		private void Gy_PersonAssArchivesList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Each shortcut checks its button's Enabled state first, so StopFlag blocks the
			// shortcuts too.
			switch(e.KeyCode)
			{
				case Keys.F5: 
				{
					if(AddButton.Enabled)
					{
						if(!SecurityOperation(sender,AddButton.Tag.ToString())) return;
						AddRowOperation();
					}
					break;
				}
				case Keys.F3: 
				{
					if(UpdateButton.Enabled)
					{
						if(!SecurityOperation(sender,UpdateButton.Tag.ToString())) return;
						BrowseRowOperation(1,false);
					}
					break;
				}
				case Keys.C: 
				{
					// C acts only while Ctrl is held.
					if((Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						if(CopyButton.Enabled)
						{
							if(!SecurityOperation(sender,CopyButton.Tag.ToString())) return;
							BrowseRowOperation(0,true);
						}
					}
					break;
				}
				// F1 does nothing here; the help button sends an F1 keystroke itself.
				case Keys.F1: 
				{
					break;
				}
			}
		}
		//安全选项检查
		private bool SecurityOperation(object sender,string KeyString)
		{
			// Empty tags, and any tag not listed below, need no permission.
			if(KeyString.Trim() == "")
				return true;
			// Copy, add, update and delete are all checked against this one permission object.
			string ObjectCode = "Rs_PersonBill_Edit";
			switch(KeyString)
			{
				case "CopyButton": return CommonFunction.Security(ObjectCode); 
				case "AddButton": return CommonFunction.Security(ObjectCode);
				case "UpdateButton": 
				{
					// With no data row selected the check is skipped, and BrowseRowOperation then
					// returns without acting.
					if(this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
						return true;
					return CommonFunction.Security(ObjectCode);
				}
				case "DelButton": 
				{
					// Uses the same row test as update.
					if(this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1)
						return true;
					return CommonFunction.Security(ObjectCode);
				}
				default : return true;
			}
		}
		#endregion

		/// <summary>
		/// Changing the category re-runs the query with that category's grid layout.
		/// </summary>
		private void Gy_PersonAssArchivesList_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			Requery();
		}

		/// <summary>
		/// With no category selected, returns before touching the grid. Otherwise it applies the
		/// layout named by the selected row's GridCode, then queries with a PersonCode condition
		/// row plus the category table.
		/// </summary>
		private void Requery()
		{
			InputComboBox TempInputComboBox = (InputComboBox)CommonFunction.FindControl(this,"ArSortCode");
			DataView TempDataView = (DataView)TempInputComboBox.DataSource;
			if(TempInputComboBox.Value.ToString().Trim() == "")
				return;
			//加载表格风格
			CommonProcess TempCommonProcess = new CommonProcess();
			TempCommonProcess.GridStylesInitialize(TempDataView[TempInputComboBox.SelectedIndex]["GridCode"].ToString().Trim(),gridQuery1);
			gridQuery1.StylesInitialize();

			System.Data.DataSet TempDataSet = new System.Data.DataSet();
			DataTable QueryTable = new CreatorQueryConditionTable().Creator();
			DataRow dr = QueryTable.NewRow();
			dr["Name"]="PersonCode";
			dr["Value"]=PersonCode;
			QueryTable.Rows.Add(dr);
			TempDataSet.Tables.Add(QueryTable);
			Gy_PersonAddArSortCode SortCodeAdder = new Gy_PersonAddArSortCode();
			TempDataSet.Tables.Add(SortCodeAdder.AddArSortCode(TempInputComboBox.Value.ToString().Trim()));
			// Replaces the base class's QueryCondition, which base.QueryOperation then sends.
			QueryCondition = TempDataSet;
			base.QueryOperation();
		}
	}
}
