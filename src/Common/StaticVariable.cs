using System;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 系统的静态变量。
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 消息窗口标题
		/// </summary>
		public static string MessageBoxTitle = "系统提示";

		/// <summary>
		/// 报表Web服务
		/// </summary>
		public static ZENLEREXWebService sZENLEREXWebService = new ZENLEREXWebService();
	}
}
