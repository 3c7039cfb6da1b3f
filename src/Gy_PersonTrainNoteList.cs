/*
 * Shows the training-note records of one staff member. On load it writes the code and name into
 * the control named "PersonCodeName", builds a one-row query condition keyed on PersonCode and
 * runs the inherited query. The help button sends F1 and the exit button closes the form. Callers
 * set PersonCode and PersonName before showing the form, because Load reads them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Rs
{
	public class Gy_PersonTrainNoteList : ZENLEREX.Win.Frm.FrmList
	{
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.ComponentModel.IContainer components = null;
		public Gy_PersonTrainNoteList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Gy_PersonTrainNoteList));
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
			// Gy_PersonTrainNoteList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(720, 445);
			this.InputControlsStylesCode = "Gy_PersonTrainNoteList";
			this.Name = "Gy_PersonTrainNoteList";
			this.QueryReturnTableName = "BaseSetDataTable";
			this.ServerQueryOperationObjectCode = "Gy_PersonTrainNote_Query";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.Gy_PersonTrainNoteList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
		}
		//职员编码
		private string _PersonCode = string.Empty;
		[CategoryAttribute("新增"),DescriptionAttribute("职员编码")]
        public string PersonCode
		{
			get { return _PersonCode;	}
			set {	_PersonCode = value; }
		}
		//职员名称
		private string _PersonName = string.Empty;
		[CategoryAttribute("新增"),DescriptionAttribute("职员名称")]
        public string PersonName
		{
			get { return _PersonName;	}
			set {	_PersonName = value; }
		}

		private void Gy_PersonTrainNoteList_Load(object sender, System.EventArgs e)
		{
			// Only the code is trimmed; "E01  " and "X" display as "E01 X".
			ZENLEREX.Win.Common.CommonFunction.FindControl(this,"PersonCodeName").Text = PersonCode.Trim() + " " + PersonName;
			Requery();
		}

		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are dispatched by the Tag strings set in InitializeComponent, so a changed
			// Tag needs its matching case changed.
			if ( e.Button.Tag == null ) return;
			switch (e.Button.Tag.ToString())
			{
				case "SysHelpButton":
				{
					SendKeys.Send("{F1}");
					return;
				}
				case "ExitButton":
				{
					Close();
					return;
				}
			}
		}

		private void Requery()
		{
			//准备用于获取数据集的检索条件DataSet
			System.Data.DataSet QC = new System.Data.DataSet();
			//创建检索条件表
			DataTable QCTb = new CreatorQueryConditionTable().Creator();
			//创建检索条件对数据行对象
			DataRow QCRow = null;
            //职员编码
			QCRow = QCTb.NewRow();
			// The untrimmed PersonCode is sent, unlike the trimmed display.
			QCRow["Name"] = "PersonCode";
			QCRow["Value"] =PersonCode;
			QCTb.Rows.Add(QCRow);

			//添加条件
			QC.Tables.Add(QCTb);
			// QueryOperation takes no arguments, so the condition must be assigned first.
			QueryCondition = QC;
			QueryOperation();
		}
	}
}
