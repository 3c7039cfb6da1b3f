using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 创建查询条件表。
	/// </summary>
	public class CreatorQueryConditionTable
	{
		/// <summary>
		/// 空的 "QueryCondition" 表，列为 Name、Value。
		/// </summary>
		public DataTable Creator()
		{
			DataTable dt = new DataTable("QueryCondition");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			return dt;
		}
	}
}
