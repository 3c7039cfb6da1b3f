/*
 * Sets the current user code from the first command-line argument, or "admin" when none is given.
 * It then builds the service object from ServerData.xml in the program folder and runs the list
 * window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.WebService;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Rs
{
	/// <summary>
	/// 程序入口：命令行第一个参数为用户编码 (不重建登录)，应用服务器由程序目录下数据文件上的替身承担。
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			//缺省用户为数据文件中拥有 Rs_PersonBill_Edit 权限的 admin
			StaticVariable.UserCode = args.Length > 0 ? args[0] : "admin";
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerData.xml"));
			Application.Run(new Gy_PersonList());
		}
	}
}
