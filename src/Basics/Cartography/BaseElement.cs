using System;
using System.Drawing;

namespace ZENLEREX.Win.Reporting.Basics.Cartography
{
	/// <summary>
	/// 描述 报表元素的基类。
	/// </summary>
	public class BaseElement
	{
		/// <summary>
		/// 边框线样式
		/// </summary>
		public enum BorderLineStyle : int { None = 0, Solid = 1, Dash = 2 };

		#region BaseElement成员
		private string _Name = string.Empty;
		private Point _Location = Point.Empty;
		private Size _Size = Size.Empty;
		#endregion

		#region 属性
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// 位置
		/// </summary>
		public Point Location
		{
			get { return _Location; }
			set { _Location = value; }
		}

		/// <summary>
		/// 大小
		/// </summary>
		public Size Size
		{
			get { return _Size; }
			set { _Size = value; }
		}
		#endregion
	}
}
