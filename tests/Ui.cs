using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Rs;
using ZENLEREX.WebService;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Rs.Tests
{
	/// <summary>
	/// Drives the real forms: an MDI shell holds the list, dialogs are answered from a timer.
	/// </summary>
	public static class Ui
	{
		//texts of the message boxes answered so far
		public static List<string> Messages { get; } = new List<string>();

		private static List<System.Windows.Forms.Timer> Timers { get; } = new List<System.Windows.Forms.Timer>();

		/// <summary>
		/// Runs the body on an STA thread signed in as User on a fresh copy of the data file.
		/// </summary>
		public static void Run(Action body, string User = "admin")
		{
			Exception Failure = null;
			Thread UiThread = new Thread(() =>
			{
				string Data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerData.xml"), Data);
				StaticVariable.UserCode = User;
				StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Data);
				Messages.Clear();
				try { body(); }
				catch (Exception e) { Failure = e; }
				Timers.ForEach(t => t.Dispose());
				Timers.Clear();
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					f.Dispose();
				File.Delete(Data);
			});
			UiThread.SetApartmentState(ApartmentState.STA);
			UiThread.IsBackground = true;
			UiThread.Start();
			Assert.True(UiThread.Join(60000), "the forms did not finish within a minute");
			if (Failure != null)
				throw new Exception(Failure.Message, Failure);
		}

		/// <summary>
		/// Gy_PersonList inside an MDI shell, loaded.
		/// </summary>
		public static Gy_PersonList OpenList()
		{
			Form Shell = new Form { IsMdiContainer = true, Width = 1000, Height = 700 };
			Shell.Show();
			Gy_PersonList List = new Gy_PersonList { MdiParent = Shell };
			List.Show();
			Pump();
			return List;
		}

		public static void Pump(int Times = 5)
		{
			for (int i = 0; i < Times; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().LastOrDefault();
		}

		public static T Find<T>(Control Parent, string Name) where T : Control
		{
			return (T)CommonFunction.FindControl(Parent, Name);
		}

		public static GridQuery Grid(Form f)
		{
			return Find<GridQuery>(f, "gridQuery1");
		}

		/// <summary>
		/// Puts the list's cursor on the person.
		/// </summary>
		public static void Pick(Gy_PersonList List, string PersonCode)
		{
			GridQuery Rows = Grid(List);
			Rows.Row = Enumerable.Range(1, Rows.Rows.Count - 1).First(i => (string)Rows[i, "PersonCode"] == PersonCode);
		}

		/// <summary>
		/// Clicks the toolbar button with that Tag.
		/// </summary>
		public static void Click(Form f, string Tag)
		{
			ToolBar Bar = Find<ToolBar>(f, "toolBarBase");
			ToolBarButton Button = Bar.Buttons.Cast<ToolBarButton>().First(b => (string)b.Tag == Tag);
			Invoke(Bar, "OnButtonClick", new ToolBarButtonClickEventArgs(Button));
		}

		public static bool Enabled(Form f, string Tag)
		{
			return Find<ToolBar>(f, "toolBarBase").Buttons.Cast<ToolBarButton>().First(b => (string)b.Tag == Tag).Enabled;
		}

		public static void Key(Form f, Keys k)
		{
			Invoke(f, "OnKeyDown", new KeyEventArgs(k));
		}

		public static void Invoke(object Target, string Method, params object[] Args)
		{
			Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == Method && m.GetParameters().Length == Args.Length).Invoke(Target, Args);
		}

		/// <summary>
		/// From a timer: runs Act on the next open form of type T (a modal dialog, say) once it is shown and no message box is.
		/// </summary>
		public static void When<T>(Action<T> Act) where T : Form
		{
			int Seen = 0;
			System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 50 };
			Timers.Add(Timer);
			Timer.Tick += (s, e) =>
			{
				T Dialog = Application.OpenForms.OfType<T>().LastOrDefault(d => d.Visible);
				//both on two ticks running, so that a form still in its Load is not taken
				Seen = Dialog == null || Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm") ? 0 : Seen + 1;
				if (Seen < 2)
					return;
				Timer.Stop();
				Act(Dialog);
			};
			Timer.Start();
		}

		/// <summary>
		/// From a timer: answers the next message box with Answer and records its text.
		/// </summary>
		public static void Answer(DialogResult Answer = DialogResult.OK)
		{
			System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 50 };
			Timers.Add(Timer);
			Timer.Tick += (s, e) =>
			{
				Form Box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (Box == null)
					return;
				Timer.Stop();
				Messages.Add((string)Box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Box));
				Box.DialogResult = Answer;
			};
			Timer.Start();
		}
	}
}
