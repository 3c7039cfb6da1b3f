using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 创建发往服务器的请求数据集。
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 请求数据集：含一行 Name/Value 的 "ObjectCode" 表，服务器据此分派。
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			DataSet InDataSet = new DataSet();
			DataTable dt = new DataTable("ObjectCode");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			dt.Rows.Add("ObjectCode", ObjectCode);
			InDataSet.Tables.Add(dt);
			return InDataSet;
		}
	}
}
