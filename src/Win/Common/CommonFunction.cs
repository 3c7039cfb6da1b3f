/*
 * Static helpers shared by the forms. One searches controls recursively by name. One checks a
 * permission with a single request and shows the server's message when the request is refused. One
 * turns text into pinyin initials by placing each character's GB2312 code within a table of range
 * bounds.
 */
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公用函数：查找控件、权限检查、拼音首字母。
	/// </summary>
	public class CommonFunction
	{
		#region 查找控件
		/// <summary>
		/// 按名称深度优先查找子控件，找不到时返回 null。
		/// </summary>
		public static Control FindControl(Control Parent, string Name)
		{
			// The search is depth-first and pre-order: a child is tested, then its whole subtree
			// is searched before the next sibling, so when names repeat the first match in that
			// order wins.
			foreach (Control child in Parent.Controls)
			{
				if (child.Name == Name)
					return child;
				Control found = FindControl(child, Name);
				if (found != null)
					return found;
			}
			return null;
		}
		#endregion

		#region 权限检查
		/// <summary>
		/// 向服务器询问当前用户是否拥有该权限；被拒绝时提示并返回 false。
		/// </summary>
		public static bool Security(string Key)
		{
			// The request holds the ObjectCode table plus a QueryCondition table with two rows,
			// UserCode and SecurityKey. The Execute result alone decides the answer.
			DataSet InDataSet = new AccessDataSet().CreatInDataSet("Sys_Security");
			DataTable Condition = new CreatorQueryConditionTable().Creator();
			Condition.Rows.Add("UserCode", StaticVariable.UserCode);
			Condition.Rows.Add("SecurityKey", Key);
			InDataSet.Tables.Add(Condition);
			DataSet OutDataSet;
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
				return true;
			// On refusal the out data set must carry an Exception table with at least one row and
			// a Message column, or this line throws.
			MessageWindow.Show(OutDataSet.Tables[StaticVariable.ExceptionTableName].Rows[0][StaticVariable.AboutTextName].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return false;
		}
		#endregion

		#region 拼音首字母
		//GB2312 一级汉字按拼音排序，各声母首字的区位码及其字母
		private static readonly int[] LetterCodes = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
		private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

		/// <summary>
		/// 每个汉字取其拼音首字母，其他字符原样保留，如 "张三" 得 "ZS"。
		/// </summary>
		public static string GetFirstLetter(string Text)
		{
			Encoding gb2312 = Encoding.GetEncoding("GB2312");
			StringBuilder result = new StringBuilder();
			// An empty string gives an empty result, and a null string makes the foreach throw.
			foreach (char c in Text)
			{
				byte[] bytes = gb2312.GetBytes(c.ToString());
				char letter = c;
				// Single-byte results such as ASCII keep the original character. A two-byte code
				// below the first bound, or at or above the last bound, matches no range and is
				// kept as well.
				if (bytes.Length == 2)
				{
					// The two bytes are combined big-endian, for example 0xC0 and 0x01 give
					// 192*256+1 = 49153. The code maps to Letters[i] when it lies in the half-open
					// range from LetterCodes[i] to LetterCodes[i+1], and 24 bounds give exactly
					// the 23 ranges for 23 letters.
					int code = bytes[0] * 256 + bytes[1];
					for (int i = 0; i < Letters.Length; i++)
					{
						if (code >= LetterCodes[i] && code < LetterCodes[i + 1])
						{
							letter = Letters[i];
							break;
						}
					}
				}
				result.Append(letter);
			}
			return result.ToString();
		}
		#endregion
	}
}
