/*
 * Describes a straight line between two points with a style, color and optional dash pattern; the
 * constructor alone sets both points.
 */
using System;
using System.Drawing;

namespace ZENLEREX.Win.Reporting.Basics.Cartography
{
	/// <summary>
	/// 描述 线条元素。
	/// </summary>
	public class LineElement : BaseElement
	{
		/// <summary>
		/// 线条类型
		/// </summary>
		public enum LineType : int { Line = 0 };

		#region LineElement成员
		/// <summary>
		/// Already includes the move offsets that TemplateStructure adds.
		/// </summary>
		private Point _StartPoint = Point.Empty;
		private Point _EndPoint = Point.Empty;
		private LineType _Type = LineType.Line;
		/// <summary>
		/// None makes PaintLine draw nothing for this line.
		/// </summary>
		private BorderLineStyle _LineStyle = BorderLineStyle.Solid;
		private Color _LineColor = Color.Black;
		/// <summary>
		/// Read only for the Dash style; null keeps the pen's default dash pattern.
		/// </summary>
		private float[] _DashValues = null;
		#endregion

		public LineElement(Point pStart, Point pEnd)
		{
			_StartPoint = pStart;
			_EndPoint = pEnd;
			// Location mirrors the start point while Size stays empty.
			Location = pStart;
		}

		#region 属性
		/// <summary>
		/// 起点
		/// </summary>
		public Point StartPoint
		{
			get { return _StartPoint; }
		}

		/// <summary>
		/// 终点
		/// </summary>
		public Point EndPoint
		{
			get { return _EndPoint; }
		}

		/// <summary>
		/// 线条类型
		/// </summary>
		public LineType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>
		/// 线条样式
		/// </summary>
		public BorderLineStyle LineStyle
		{
			get { return _LineStyle; }
			set { _LineStyle = value; }
		}

		/// <summary>
		/// 线条颜色
		/// </summary>
		public Color LineColor
		{
			get { return _LineColor; }
			set { _LineColor = value; }
		}

		/// <summary>
		/// 虚线的线段与间隔长度
		/// </summary>
		public float[] DashValues
		{
			get { return _DashValues; }
			set { _DashValues = value; }
		}
		#endregion
	}
}
