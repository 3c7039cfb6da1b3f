/*
 * Process-wide settings read by the forms: the service object, the message-box caption, the names
 * of the server's error table and its text column, and the current user code.
 */
using ZENLEREX.WebService;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 全局变量：应用服务器代理、消息标题、异常表名与当前用户。
	/// </summary>
	public class StaticVariable
	{
		#region 全局变量
		public static ZENLEREXWebService sZENLEREXWebService { get; set; }

		public static string MessageBoxTitle { get; set; } = "职员档案";

		//服务器返回的异常表名及其消息列名
		public static string ExceptionTableName { get; set; } = "Exception";

		public static string AboutTextName { get; set; } = "Message";

		//当前登录用户编码
		public static string UserCode { get; set; } = "";
		#endregion
	}
}
