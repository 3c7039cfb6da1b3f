/*
 * A WinForms edit form for one staff record, built on FrmBill. Toolbar clicks and function keys go
 * through SecurityOperation and then to handlers that switch OperationState between view, new and
 * edit, save, delete, or move to another record. Each server call uses an operation code set in
 * InitializeComponent. The OperationStateChange handler re-applies button enablement from the
 * current state. Records are loaded by BrowseOperation after a paging call succeeds. The
 * AutoChangeBill checkbox decides whether a change type and induction time are required and
 * whether ChangeTypeCode is editable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
namespace ZENLEREX.Client.Rs
{
	public class Gy_PersonEdit : FrmBill
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton QuitButton;
		private System.Windows.Forms.ToolBarButton HeadRowButton;
		private System.Windows.Forms.ToolBarButton TopRowButton;
		private System.Windows.Forms.ToolBarButton DownRowButton;
		private System.Windows.Forms.ToolBarButton EndRowButton;
		/// <summary>
		/// Separator between the paging buttons and AssArchivesButton; like the other two
		/// separators it has no Tag, so the click handler ignores it.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ExitButton;
		/// <summary>
		/// Separator between QuitButton and the paging buttons.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton AssArchivesButton;
		/// <summary>
		/// Separator between AssArchivesButton and SysHelpButton.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Gy_PersonEdit()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理任何正在使用的资源。
		/// </summary>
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Gy_PersonEdit));
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.QuitButton = new System.Windows.Forms.ToolBarButton();
			this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
			this.TopRowButton = new System.Windows.Forms.ToolBarButton();
			this.DownRowButton = new System.Windows.Forms.ToolBarButton();
			this.EndRowButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.AssArchivesButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.AddButton,
																						   this.UpdateButton,
																						   this.DelButton,
																						   this.SaveButton,
																						   this.QuitButton,
																						   this.toolBarButton3,
																						   this.HeadRowButton,
																						   this.TopRowButton,
																						   this.DownRowButton,
																						   this.EndRowButton,
																						   this.toolBarButton2,
																						   this.AssArchivesButton,
																						   this.toolBarButton1,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 0;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一张单据(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 1;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前单据(F3)";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 3;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 2;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			this.SaveButton.ToolTipText = "保存单据(F6)";
			// 
			// QuitButton
			// 
			this.QuitButton.ImageIndex = 4;
			this.QuitButton.Tag = "QuitButton";
			this.QuitButton.Text = "放弃";
			// 
			// HeadRowButton
			// 
			this.HeadRowButton.ImageIndex = 8;
			this.HeadRowButton.Tag = "HeadRowButton";
			this.HeadRowButton.Text = "首张";
			this.HeadRowButton.ToolTipText = "定位首张单据(Ctrl+Home)";
			// 
			// TopRowButton
			// 
			this.TopRowButton.ImageIndex = 9;
			this.TopRowButton.Tag = "TopRowButton";
			this.TopRowButton.Text = "上张";
			this.TopRowButton.ToolTipText = "定位上张单据(Ctrl+PageUp)";
			// 
			// DownRowButton
			// 
			this.DownRowButton.ImageIndex = 10;
			this.DownRowButton.Tag = "DownRowButton";
			this.DownRowButton.Text = "下张";
			this.DownRowButton.ToolTipText = "定位下张单据(Ctrl+PageDown)";
			// 
			// EndRowButton
			// 
			this.EndRowButton.ImageIndex = 11;
			this.EndRowButton.Tag = "EndRowButton";
			this.EndRowButton.Text = "末张";
			this.EndRowButton.ToolTipText = "定位末张单据(Ctrl+End)";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Pushed = true;
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 13;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 12;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// AssArchivesButton
			// 
			this.AssArchivesButton.ImageIndex = 16;
			this.AssArchivesButton.Tag = "AssArchivesButton";
			this.AssArchivesButton.Text = "相关";
			this.AssArchivesButton.ToolTipText = "查询职员相关档案";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Gy_PersonEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 403);
			this.InputTextStylesCode = "Gy_PersonEdit";
			this.MainTableName = "BaseSetDataTable";
			this.Name = "Gy_PersonEdit";
			this.QueryConditionObjectCode = "PersonCode";
			this.ServerDelOperationObjectCode = "Gy_Person_Delete";
			this.ServerInsertOperationObjectCode = "Gy_Person_Insert";
			this.ServerQueryOperationObjectCode = "Gy_Person_QueryOne";
			this.ServerUpdateOperationObjectCode = "Gy_Person_Update";
			this.Text = "FrmBill---新增";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Gy_PersonEdit_KeyDown);
			this.InputCheckBoxCheckedChanged += new System.EventHandler(this.Gy_PersonEdit_InputCheckBoxCheckedChanged);
			this.OperationStateChange += new System.EventHandler(this.Gy_PersonEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.Gy_PersonEdit_Load);
        }
        #endregion

        /// <summary>
        /// 按钮可用状态设置(审核功能无效)
        /// </summary> 
        private void ToolState()
        {
            // New and Edit give the same layout, with only Save and Quit enabled so the user must
            // finish or abandon the input. View enables everything except Save and Quit. Any other
            // state leaves the buttons unchanged. Help and Exit are never switched off here.
            // Keyboard shortcuts check these Enabled flags, so this method also gates F5, F3, F6
            // and the Ctrl paging keys.
            switch (this.OperationState)
            {
                case DataRelation.OperationStateNew://新增
                    this.AddButton.Enabled = false;
                    this.UpdateButton.Enabled = false;
                    this.DelButton.Enabled = false;
                    this.SaveButton.Enabled = true;
                    this.QuitButton.Enabled = true;
                    this.HeadRowButton.Enabled = false;
                    this.TopRowButton.Enabled = false;
                    this.DownRowButton.Enabled = false;
                    this.EndRowButton.Enabled = false;
                    this.AssArchivesButton.Enabled = false;
                    break;
                case DataRelation.OperationStateEdit://修改
                    this.AddButton.Enabled = false;
                    this.UpdateButton.Enabled = false;
                    this.DelButton.Enabled = false;
					this.SaveButton.Enabled = true;
					this.QuitButton.Enabled = true;
					this.HeadRowButton.Enabled = false;
					this.TopRowButton.Enabled = false;
					this.DownRowButton.Enabled = false;
					this.EndRowButton.Enabled = false;
                    this.AssArchivesButton.Enabled = false;
                    break;
                case DataRelation.OperationStateView://浏览
                    this.AddButton.Enabled = true;
                    this.UpdateButton.Enabled = true;
                    this.DelButton.Enabled = true;
					this.SaveButton.Enabled = false;
					this.QuitButton.Enabled = false;
					this.HeadRowButton.Enabled = true;
					this.TopRowButton.Enabled = true;
					this.DownRowButton.Enabled = true;
					this.EndRowButton.Enabled = true;
					this.AssArchivesButton.Enabled = true;
                    break;
            }

        }

		/// <summary>
		/// 设置浏览状态
		/// </summary>
		private void ToolStateData()
		{
		}

		/// <summary>
		/// 浏览开单据操作
		/// </summary>
		private void BrowseOperation()
		{
			DataSet QryResultds;
			// Runs the query operation named by ServerQueryOperationObjectCode. On success
			// BillBrowseData fills the input controls from the returned DataSet. ToolStateData is
			// skipped while Copy is set.
			if (this.QueryOperation(this.ServerQueryOperationObjectCode, out QryResultds))
			{
				this.BillBrowseData(QryResultds);
				if (!Copy)
					ToolStateData();
			}
			else
			{
				// On failure, clears the inputs only when viewing, so partly typed data in New or
				// Edit is kept.
				if (this.OperationState == DataRelation.OperationStateView)
				{
					this.BillInputControlResume();   
				}
				// A null result gives no message. Otherwise the text comes from the first row of
				// the exception table's about-text column.
				if (QryResultds != null)
					ZENLEREX.Win.Common.MessageWindow.Show(QryResultds.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 保存操作
		/// </summary>
		private void SaveButtonOperation()
		{
			// The order matters: general bill validation runs first, then the auto-change checks.
			// Only after both pass is the bill data read and sent.
			if (!this.BillDataValidity())
				return;

            if (!this.AutoChangeBillOperation())
                return;

			DataSet ResultDataSet;
			DataSet myDataSet = this.GetBillData;
			// The state chooses the insert or update operation, and success returns the form to
			// View. Outside New and Edit nothing is saved. On failure the message is read from the
			// first table of the result, not from the exception table.
			if (this.OperationState == DataRelation.OperationStateNew)
			{
				if(this.SaveOperation(this.ServerInsertOperationObjectCode,myDataSet,out ResultDataSet)) //根据DataSet来添加数据
                    this.OperationState = DataRelation.OperationStateView;
                else
					ZENLEREX.Win.Common.MessageWindow.Show(ResultDataSet.Tables[0].Rows[0][StaticVariable.AboutTextName].ToString(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
				// Focus returns to PersonCode after an insert attempt, whether or not it
				// succeeded.
				this.FindControl("PersonCode").Focus();
			}
			else if (this.OperationState == DataRelation.OperationStateEdit)
			{
				if (this.SaveOperation(this.ServerUpdateOperationObjectCode,myDataSet,out ResultDataSet)) //根据DataSet来更新数据
                    this.OperationState = DataRelation.OperationStateView;
                else
					ZENLEREX.Win.Common.MessageWindow.Show(ResultDataSet.Tables[0].Rows[0][StaticVariable.AboutTextName].ToString(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// 删除按钮事件处理
		/// </summary>
		private void DelButtonOperation()
		{
			DataSet ResultDataSet;
			// The key field named by QueryConditionObjectCode ("PersonCode") must hold text.
			// QueryCondition must also be non-null; if it is null the method returns without a
			// message.
			if (this.FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("当前无可操作的职员档案！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
				return;
			}
			else
			{
				if (this.QueryCondition == null)
				return;
			}

			// Answering No cancels. Only a Yes answer reaches the delete call.
			if(MessageWindow.Show("是否删除当前职员档案？",
				ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
				return;

			//删除数据库数据
			if(this.DeleteOperation(this.ServerDelOperationObjectCode,out ResultDataSet))
			{   
				//刷新主界面
				this.BillInputControlResume();
				// After a successful delete the inputs are cleared. A record is re-queried only if
				// a query condition still exists.
				if (this.QueryCondition != null)
					BrowseOperation();
			}
			else
				ZENLEREX.Win.Common.MessageWindow.Show(ResultDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
		}

		/// <summary>
		/// 修改按钮事件处理
		/// </summary>
		private void UpdateButtonOperation()
		{
			// FindControl must return an InputCheckBox named StopFlag for this cast. A stopped
			// person is rejected before the key-field check.
			InputCheckBox StopFlag=(InputCheckBox)this.FindControl("StopFlag");
			if (StopFlag.Checked)
			{
				ZENLEREX.Win.Common.MessageWindow.Show("该职员已停用不能修改！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
				return;
			}

			if (this.FindControl(this.QueryConditionObjectCode).Text.Trim() == "")
			{
				ZENLEREX.Win.Common.MessageWindow.Show("当前无可操作的职员档案！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK ,MessageBoxIcon.Error);
				return;
			}
			else
			{  
                // Edit state is set before ChangeTypeOperation runs, so the read-only flags set
                // below apply while editing.
                this.OperationState = DataRelation.OperationStateEdit;
                InputCheckBox AutoChangeBill = (InputCheckBox)this.FindControl("AutoChangeBill");
                // ChangeTypeCode is editable only when AutoChangeBill is checked. This is the same
                // rule the checkbox handler keeps when the box is toggled later.
                if (!AutoChangeBill.Checked)
                    ((MyInputText)this.FindControl("ChangeTypeCode")).ReadOnly = true;
                else
                    ((MyInputText)this.FindControl("ChangeTypeCode")).ReadOnly = false;

                this.ChangeTypeOperation();
			}
		}

		/// <summary>
		/// 放弃操作
		/// </summary>
		private void QuitButtonOperation()
		{
			// Abandons input by returning to View, clearing the controls, and reloading the
			// current record from the server when a query condition exists.
			this.OperationState = DataRelation.OperationStateView;
			this.BillInputControlResume();
			if (this.QueryCondition != null)
				BrowseOperation();
		}


		/// <summary>
		/// 工作状态变化触发事件
		/// </summary>
		private void Gy_PersonEdit_OperationStateChange(object sender, EventArgs e)
		{
			// Buttons are refreshed on every state change. The extra ToolStateData call happens
			// only in View.
			this.ToolState();

			if (this.OperationState == DataRelation.OperationStateView)
				this.ToolStateData();
		}

		/// <summary>
		/// 首张操作
		/// </summary>
		private void HeadRowButtonOperation()
		{
			// BrowseOperation runs only when HeadPage reports a move, so a failed paging call
			// leaves the displayed record as it is.
			if (this.HeadPage())
				this.BrowseOperation();
		}

		/// <summary>
		/// 末张操作
		/// </summary>
		private void EndRowButtonOperation()
		{
			if (this.EndPage())
				this.BrowseOperation();
		}

		/// <summary>
		/// 上张操作
		/// </summary>
		private void TopRowButtonOperation()
		{
			// If moving back fails, the form falls back to HeadPage and loads the first record
			// instead.
			if (this.TopPage())
				this.BrowseOperation();
			else if (this.HeadPage())
				this.BrowseOperation();
		}

		/// <summary>
		/// 下张操作
		/// </summary>
		private void DownRowButtonOperation()
		{
			// If moving forward fails, the form falls back to EndPage and loads the last record.
			if (this.DownPage())
				this.BrowseOperation();
			else if (this.EndPage())
				this.BrowseOperation();
		}

		/// <summary>
		/// toolbar 事件处理
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			Hashtable MyHashtable;
			// Maps each button Tag to a case number and is rebuilt on every click. Every button
			// with a non-null Tag must have a key here, because casting a missing entry to int
			// throws.
			MyHashtable=new Hashtable(24,0.5f); 
			MyHashtable.Add("AddButton", 0);
			MyHashtable.Add("UpdateButton", 1);
			MyHashtable.Add("QuitButton", 2);
			MyHashtable.Add("SaveButton", 3);
			MyHashtable.Add("DelButton", 4);
			MyHashtable.Add("HeadRowButton", 5);
			MyHashtable.Add("EndRowButton", 6);
			MyHashtable.Add("TopRowButton", 7);
			MyHashtable.Add("DownRowButton", 8);
            MyHashtable.Add("AssArchivesButton", 9);
			MyHashtable.Add("SysHelpButton", 10);
			MyHashtable.Add("ExitButton", 11);

			// Separators have no Tag, so clicking them does nothing.
			if (e.Button.Tag == null)
				return;

			// The permission check runs before dispatch. A denied Add, Update or Delete stops
			// here.
			if (!this.SecurityOperation(sender,e.Button.Tag.ToString()))
				return;

			switch((int)MyHashtable[e.Button.Tag.ToString()])
			{
				case 0:         //新增
					// New only changes the state; the state-change handler then updates the
					// buttons.
					this.OperationState = DataRelation.OperationStateNew;
					break;
				case 1:         //修改
					this.UpdateButtonOperation();
					break;
				case 2:			//放弃
					this.QuitButtonOperation();
					break;
				case 3:         //保存
					this.SaveButtonOperation();
					break;
				case 4:         //删除
						this.DelButtonOperation();
					break;
				case 5:			//首张
					this.HeadRowButtonOperation();
					break;
				case 6:			//末张
					this.EndRowButtonOperation();
					break;
				case 7:			//上张
					this.TopRowButtonOperation();
					break;
				case 8:			//下张
					this.DownRowButtonOperation();
					break;
				case 9:			//职员相关信息
                    this.AssArchivesButtonOperation();
					break;
				case 10:		//帮助
					// Help is raised as an F1 keystroke rather than by calling a help method
					// directly.
					SendKeys.Send("{F1}");
					break;
				case 11:		//退出
					this.Close();
					break;

				default:
					return;
			}
		}

		/// <summary>
		/// 加载事件
		/// </summary>
		private void Gy_PersonEdit_Load(object sender, System.EventArgs e)
		{   
			//工具栏加载
            this.ToolState();
			// The non-short-circuit | evaluates both operands. A record is loaded when the form
			// opens in View or when Copy is set.
			if (this.OperationState == DataRelation.OperationStateView | Copy)
			{
				BrowseOperation();
				// Copy is cleared after the first load, so later browses call ToolStateData again.
				Copy=false;
			}
			
		}

		/// <summary>
		///  主窗口键盘处理
		/// </summary>
		private void Gy_PersonEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Each shortcut acts only when its toolbar button is enabled. F5 and F3 repeat the
			// same permission check as the toolbar; F6 and the paging keys do not. A key that
			// matches no branch, or whose button is disabled, falls through with no effect.
			if (e.KeyCode==Keys.F5)		//增加
			{
				if (this.AddButton.Enabled)
				{   
					if (!this.SecurityOperation(sender,this.AddButton.Tag.ToString()))
						return; 
					this.OperationState = DataRelation.OperationStateNew;
					return;
				}
			}
			if (e.KeyCode==Keys.F3)		//修改
			{
				if(this.UpdateButton.Enabled)
				{
					if (!this.SecurityOperation(sender,this.UpdateButton.Tag.ToString()))
						return;
					UpdateButtonOperation();
					return;
				}
			}
			if (e.KeyCode==Keys.F6)		//保存
			{
				if(this.SaveButton.Enabled)
				{
					SaveButtonOperation();
					return;
				}
			}
			if (e.KeyCode==Keys.PageDown)	//下张
			{
				// Masks ModifierKeys to the Control bit, so extra modifiers are allowed. For
				// example, Ctrl+Shift+PageDown masks to Control and still pages forward.
				if(((int)Control.ModifierKeys & (int)Keys.Control) == (int)Keys.Control)
				{
					if(this.DownRowButton.Enabled)
					{
						DownRowButtonOperation();
						return;
					}
				}
			}

			if (e.KeyCode==Keys.PageUp)	//上张
			{
				if (((int)ModifierKeys & (int)Keys.Control) == (int)Keys.Control)
				{
					if(this.TopRowButton.Enabled)
					{
						TopRowButtonOperation();
						return; 
					}
				}
			}

			if (e.KeyCode==Keys.Home)	//首张
			{
				if (((int)Control.ModifierKeys & (int)Keys.Control) == (int)Keys.Control)
				{
					if(this.HeadRowButton.Enabled)
					{
						HeadRowButtonOperation();
						return;
					}
				}
			}

			if (e.KeyCode==Keys.End)	//末张
			{
				if (((int)Control.ModifierKeys & (int)Keys.Control) == (int)Keys.Control)
				{
					if(this.EndRowButton.Enabled)
					{
						EndRowButtonOperation();
						return;
					}
				}
			}
		}

		/// <summary>
		/// 权限控制
		/// </summary>
		private bool SecurityOperation(object sender, string KeyString)
		{  
			// An empty key passes. Add, Update and Delete all check the one right
			// "Rs_PersonBill_Edit". Any other key, such as SaveButton or ExitButton, passes.
			if (KeyString.Trim()=="")
				return true;

			string Key="Rs_PersonBill_Edit";
			switch (KeyString)
			{
				case "AddButton":
					return CommonFunction.Security(Key);
				case "UpdateButton":
					return CommonFunction.Security(Key);
				case "DelButton":
					return CommonFunction.Security(Key);
			}
			return true;
		}

		/// <summary>
		/// 职员相关查询操作
		/// </summary>
		private void AssArchivesButtonOperation()
		{
            // Does nothing when no person code is shown. Otherwise it opens a modal list, passing
            // the current code, name and stop flag.
            if (CommonFunction.FindControl(this, "PersonCode").Text.ToString().Trim() == "")
				return;


            Gy_PersonAssArchivesList Gy_WS = new Gy_PersonAssArchivesList();
			Gy_WS.PersonCode = CommonFunction.FindControl(this, "PersonCode").Text; 
            Gy_WS.PersonName = CommonFunction.FindControl(this, "PersonName").Text;
            Gy_WS.StopFlag = ((InputCheckBox)this.FindControl("StopFlag")).Checked;
            Gy_WS.ShowDialog();
		}

        #region 档案变更操作
        /// <summary>
        /// 自动生成档案变更检查操作
        /// </summary>
        private bool AutoChangeBillOperation()
        {
            // The checks apply only when AutoChangeBill is checked; unchecked always passes. Text
            // equal to the literal "null" counts as empty, as well as blank text.
            if (((InputCheckBox)this.FindControl("AutoChangeBill")).Checked)
            {
                if (this.FindControl("InductionTime").Text.Trim() == "" || this.FindControl("InductionTime").Text.Trim() == "null")
                {
                    ZENLEREX.Win.Common.MessageWindow.Show("到职时间不能为空！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ((MyInputText)this.FindControl("InductionTime")).Select();
                    // The space keystroke is sent after Select, so it goes to the field just
                    // selected.
                    SendKeys.Send(" ".ToString());
                    return false;
                }

                if (this.FindControl("ChangeTypeCode").Text.Trim() == "" || this.FindControl("ChangeTypeCode").Text.Trim() == "null")
                {
                    ZENLEREX.Win.Common.MessageWindow.Show("变动类型不能为空！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ((MyInputText)this.FindControl("ChangeTypeCode")).Select();
                    SendKeys.Send(" ".ToString());
                    return false;
                }
            }

            return true;
        }

        private void ChangeTypeOperation()
        {
            DataSet myDataSet;
            // Sends a copy of QueryCondition, so the server call works on its own table and not on
            // the form's condition.
            DataTable QueryDate = this.QueryCondition.Copy();
            if (this.PublicServerOperation("Gy_Person_QueryChangeAttribute", QueryDate, out myDataSet))
            {
                // The first cell of the first result table decides the lock. "0" makes DeptCode,
                // Headship, WorkType, Post and HireProp editable. Any other value, for example
                // "1", makes all five read-only.
                if (myDataSet.Tables[0].Rows[0][0].ToString().Trim() == "0")
                {
                    ((MyInputText)this.FindControl("DeptCode")).ReadOnly = false;
                    ((MyInputText)this.FindControl("Headship")).ReadOnly = false;
                    ((MyInputText)this.FindControl("WorkType")).ReadOnly = false;
                    ((MyInputText)this.FindControl("Post")).ReadOnly = false;
                    ((MyInputText)this.FindControl("HireProp")).ReadOnly = false;
                }
                else
                {
                    ((MyInputText)this.FindControl("DeptCode")).ReadOnly = true;
                    ((MyInputText)this.FindControl("Headship")).ReadOnly = true;
                    ((MyInputText)this.FindControl("WorkType")).ReadOnly = true;
                    ((MyInputText)this.FindControl("Post")).ReadOnly = true;
                    ((MyInputText)this.FindControl("HireProp")).ReadOnly = true;
                }
            }
            else
                ZENLEREX.Win.Common.MessageWindow.Show(myDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void Gy_PersonEdit_InputCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            InputCheckBox AutoChangeBill = (InputCheckBox)this.FindControl("AutoChangeBill");

            // Reacts only outside View, and only when the changed box is AutoChangeBill; other
            // checkboxes that raise this event are ignored.
            if (this.OperationState != DataRelation.OperationStateView && ((InputCheckBox)sender).Name == AutoChangeBill.Name)
            {
                if (!AutoChangeBill.Checked)
                {
                    ((MyInputText)this.FindControl("ChangeTypeCode")).ReadOnly = true;
                    // Unchecking clears both the change type code and its name, so a type that no
                    // longer applies is not saved.
                    this.FindControl("ChangeTypeCode").Text = "";
                    this.FindControl("ChangeTypeName").Text = "";
                }
                else
                    ((MyInputText)this.FindControl("ChangeTypeCode")).ReadOnly = false;
            }
        }
        #endregion
    }
}
