/*
 * Query-condition dialog for the person list. OK, or a matching named button, builds the
 * conditions, and the default buttons restore the inputs. CreatQc copies the QueryCondition table
 * as LimitQueryCondition, builds the condition string, appends the copy and closes. If either
 * build step fails, the dialog stays open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Client.Rs
{
    public partial class Gy_PersonQC : ZENLEREX.Win.Frm.FrmQueryConditionInput
    {
        //---------------------------------------------------------
        //构造函数。
        //---------------------------------------------------------
        public Gy_PersonQC()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        #region //窗口里面的按钮处理事件

        private void DefaultButton_Click(object sender, System.EventArgs e)
        {
            InputControlResume();
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            CreatQc();
        }
        #endregion

        /// <summary>
        /// Dispatches on the sender's button Name and ignores unlisted names; the sender must be a
        /// Button.
        /// </summary>
        private void Gy_PersonQC_ButtonClick(object sender, EventArgs e)
        {
            Button myButton = sender as Button;
            switch (myButton.Name)
            {
                case "OkButton1":
                    CreatQc();
                    break;
                case "CancelOperationButton1":
                    this.Close();
                    break;
                case "DefaultButton1":
                    ZENLEREX.Win.UserControl.GridInput DataGridBoundInput = FindControl(QcInputGridName) as ZENLEREX.Win.UserControl.GridInput;
                    DataGridBoundInput.GridResume();
                    break;
            }
        }
        /// <summary>
        /// The copy is taken before CreateQueryConditionString runs, so LimitQueryCondition keeps
        /// the rows as they stood after CreateGridQueryCondition.
        /// </summary>
        private void CreatQc()
        {
            if (!CreateGridQueryCondition()) return;
            DataTable myTable;
            if (QueryCondition != null)
            {
                myTable= QueryCondition.Tables["QueryCondition"].Copy();
                myTable.TableName = "LimitQueryCondition";
            }
            else
            {
                myTable = new DataTable("LimitQueryCondition");
            }
            if (!CreateQueryConditionString()) return;
            if (QueryCondition != null)
            {
                QueryCondition.Tables.Add(myTable);
            }
            this.Close();
        }
    }
}
