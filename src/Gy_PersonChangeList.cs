/*
 * Read-only list of one person's change records. Load writes the person code and name into a
 * header control, then Requery queries Gy_PersonChange_Query with a single PersonCode condition.
 * The toolbar offers only help and exit, so this form edits no data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using System.Data;
namespace ZENLEREX.Client.Rs
{
	public class Gy_PersonChangeList : FrmList
	{
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.ComponentModel.IContainer components = null;

		public Gy_PersonChangeList()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Gy_PersonChangeList));
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Size = new System.Drawing.Size(720, 341);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1792, 43);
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
			// Gy_PersonChangeList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(720, 445);
			this.InputControlsStylesCode = "Gy_PersonChangeList";
			this.Name = "Gy_PersonChangeList";
			this.QueryReturnTableName = "BaseSetDataTable";
			this.ServerQueryOperationObjectCode = "Gy_PersonChange_Query";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.Gy_PersonChangeList_Load);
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

		#endregion	
		

		
		#region 控件事件
		private void Gy_PersonChangeList_Load(object sender, System.EventArgs e)
		{
			// The code is trimmed but the name is not; code "A1 " and name "X" show as "A1 X".
			CommonFunction.FindControl(this,"PersonCodeName").Text = PersonCode.Trim()+" "+PersonName;
			Requery();
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag == null)
				return;
			// Untagged buttons are ignored, and help is raised as an F1 keystroke.
			switch(e.Button.Tag.ToString())
			{
				case "SysHelpButton": SendKeys.Send("{F1}");break;
				case "ExitButton": Close();break;
			}
		}

		#endregion

		/// <summary>
		/// Unlike the archive list, this sends no category table; it only replaces QueryCondition
		/// before the base QueryOperation runs.
		/// </summary>
		private void Requery()
		{
			System.Data.DataSet TempDataSet = new System.Data.DataSet();
			DataTable QueryTable = new CreatorQueryConditionTable().Creator();
			DataRow dr = QueryTable.NewRow();
			dr["Name"]="PersonCode";
			dr["Value"]=PersonCode;
			QueryTable.Rows.Add(dr);
			TempDataSet.Tables.Add(QueryTable);
			QueryCondition = TempDataSet;
			base.QueryOperation();
		}
	}
}
