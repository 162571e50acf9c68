using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 Web服务的请求数据集。
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 创建以操作名称命名的请求数据集
		/// </summary>
		public DataSet CreatInDataSet(string sOperationName)
		{
			return new DataSet(sOperationName);
		}
	}
}
