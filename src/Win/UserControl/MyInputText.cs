/*
 * Wraps a TextBox in two nested user controls. Each control is docked to fill its parent and sized
 * at creation to the inner box's height. MyInputText forwards Text and ReadOnly straight to the
 * innermost TextBox.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 文本框容器，baseTextBox1 为其文本框。
	/// </summary>
	public class MyTextBox : System.Windows.Forms.UserControl
	{
		public MyTextBox()
		{
			baseTextBox1 = new TextBox();
			// The height is taken from the text box before docking, so the container starts
			// exactly one text line tall.
			Height = baseTextBox1.Height;
			baseTextBox1.Dock = DockStyle.Fill;
			Controls.Add(baseTextBox1);
		}

		public TextBox baseTextBox1 { get; private set; }
	}

	/// <summary>
	/// 文本输入控件：Text 与 ReadOnly 传给其文本框。
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		public MyInputText()
		{
			myTextBox1 = new MyTextBox();
			Height = myTextBox1.Height;
			myTextBox1.Dock = DockStyle.Fill;
			Controls.Add(myTextBox1);
		}

		public MyTextBox myTextBox1 { get; private set; }

		public override string Text
		{
			get { return myTextBox1.baseTextBox1.Text; }
			set { myTextBox1.baseTextBox1.Text = value; }
		}

		public bool ReadOnly
		{
			get { return myTextBox1.baseTextBox1.ReadOnly; }
			set { myTextBox1.baseTextBox1.ReadOnly = value; }
		}
	}
}
