using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Client.Rs
{
	/// <summary>
	/// LbxxQC:查询表达式输入窗口。(与Frm_QueryConditionInput相关)
	/// </summary>
	public partial class Gy_PersonQC : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		// 必需的设计器变量。
		private System.ComponentModel.Container components = null;
		
		/// <summary>
        /// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// Gy_PersonQC
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "Gy_PersonQC";
			this.Name = "Gy_PersonQC";
			this.QcInputGridName = "QcInputGrid";
			this.StateExplain = false;
			this.ButtonClick += new EventHandler(Gy_PersonQC_ButtonClick);
		}
	}
}
