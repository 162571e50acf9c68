/*
 * Describes a positioned text box with a text color and a style for each border. PaintLabel prints
 * Text followed by a page number for the two page-number types, the value of FieldName when one is
 * set, and Text alone otherwise. TemplateStructure sets the data binding only for Cell rows.
 */
using System;
using System.Drawing;
using ZENLEREX.Win.Reporting.Basics.Enums;

namespace ZENLEREX.Win.Reporting.Basics.Cartography
{
	/// <summary>
	/// 描述 标签元素，Cell 时绑定数据字段。
	/// </summary>
	public class LabelElement : BaseElement
	{
		#region LabelElement成员
		/// <summary>
		/// For page-number labels this is a prefix: Text "第" on page 3 prints "第3".
		/// </summary>
		private string _Text = string.Empty;
		private LabelElementType _Type = LabelElementType.General;
		/// <summary>
		/// Colors the text only; PaintLabel always draws the borders in black.
		/// </summary>
		private Color _TextColor = Color.Black;
		/// <summary>
		/// All four sides default to Solid, so a label is boxed unless a side is set to None.
		/// </summary>
		private BorderLineStyle _LeftLineStyle = BorderLineStyle.Solid;
		private BorderLineStyle _TopLineStyle = BorderLineStyle.Solid;
		private BorderLineStyle _RightLineStyle = BorderLineStyle.Solid;
		private BorderLineStyle _BottonLineStyle = BorderLineStyle.Solid;
		/// <summary>
		/// Joined with FieldName to form the column key into the subtotal, running total and total
		/// tables.
		/// </summary>
		private string _DataSource = string.Empty;
		private string _FieldName = string.Empty;
		private ReportElementType _FieldElementType = ReportElementType.Field;
		#endregion

		/// <summary>
		/// There is no parameterless constructor, so position and size are always given.
		/// </summary>
		public LabelElement(Point pLocation, Size sSize)
		{
			Location = pLocation;
			Size = sSize;
		}

		#region 属性
		/// <summary>
		/// 文本
		/// </summary>
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		/// <summary>
		/// 标签类型
		/// </summary>
		public LabelElementType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>
		/// 文本颜色
		/// </summary>
		public Color TextColor
		{
			get { return _TextColor; }
			set { _TextColor = value; }
		}

		/// <summary>
		/// 左边框线样式
		/// </summary>
		public BorderLineStyle LeftLineStyle
		{
			get { return _LeftLineStyle; }
			set { _LeftLineStyle = value; }
		}

		/// <summary>
		/// 上边框线样式
		/// </summary>
		public BorderLineStyle TopLineStyle
		{
			get { return _TopLineStyle; }
			set { _TopLineStyle = value; }
		}

		/// <summary>
		/// 右边框线样式
		/// </summary>
		public BorderLineStyle RightLineStyle
		{
			get { return _RightLineStyle; }
			set { _RightLineStyle = value; }
		}

		/// <summary>
		/// 下边框线样式
		/// </summary>
		public BorderLineStyle BottonLineStyle
		{
			get { return _BottonLineStyle; }
			set { _BottonLineStyle = value; }
		}

		/// <summary>
		/// 数据来源表
		/// </summary>
		public string DataSource
		{
			get { return _DataSource; }
			set { _DataSource = value; }
		}

		/// <summary>
		/// 数据字段，为空时打印文本
		/// </summary>
		public string FieldName
		{
			get { return _FieldName; }
			set { _FieldName = value; }
		}

		/// <summary>
		/// 字段类型
		/// </summary>
		public ReportElementType FieldElementType
		{
			get { return _FieldElementType; }
			set { _FieldElementType = value; }
		}
		#endregion
	}
}
