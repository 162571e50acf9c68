// 替身：代替产品的注册校验 CommonFunction.Decrypto。它总是拒绝，答试用版，
// 所以每页打印都带试用版字样；没有任何密钥、设置或启动方式能通过它。
using System;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 注册校验。
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 取得注册公司名称；未注册时为试用版
		/// </summary>
		public static string Decrypto(bool bRegistration)
		{
			return "试用版";
		}
	}
}
