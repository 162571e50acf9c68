/*
 * Holds a grid's layout: the name of the table that feeds it and its ordered columns, each with
 * caption text, width, bound field, field kind and a merge flag. PaintRepor prints one data row of
 * such a grid per call, walking Columns from its PaintCol.
 */
using System;
using System.Collections;
using System.Drawing;
using ZENLEREX.Win.Reporting.Basics.Enums;

namespace ZENLEREX.Win.Reporting.Basics.Cartography
{
	/// <summary>
	/// 描述 表格元素，每次打印一行数据。
	/// </summary>
	public class GirdElement : BaseElement
	{
		#region GirdElement成员
		private string _DataSource = string.Empty;
		/// <summary>
		/// Items are cast to GirdColumnElement when printed, so anything else added here fails at
		/// that point.
		/// </summary>
		private ArrayList _Columns = new ArrayList();
		#endregion

		#region 属性
		/// <summary>
		/// 数据来源表
		/// </summary>
		public string DataSource
		{
			get { return _DataSource; }
			set { _DataSource = value; }
		}

		/// <summary>
		/// 表格列(GirdColumnElement)
		/// </summary>
		public ArrayList Columns
		{
			get { return _Columns; }
		}
		#endregion
	}

	/// <summary>
	/// 描述 表格列元素。
	/// </summary>
	public class GirdColumnElement
	{
		#region GirdColumnElement成员
		/// <summary>
		/// Serves as the key into PaintRepor.GridColumnsHeight for merged heights, so names must
		/// differ within a grid.
		/// </summary>
		private string _Name = string.Empty;
		private string _Text = string.Empty;
		/// <summary>
		/// Summed from the grid's left edge to place each column and to test it against
		/// PaintPageWidth.
		/// </summary>
		private int _Width = 0;
		private string _FieldName = string.Empty;
		private ReportElementType _FieldElementType = ReportElementType.Field;
		private bool _Merging = false;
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
		/// 文本，无数据字段时打印
		/// </summary>
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		/// <summary>
		/// 列宽
		/// </summary>
		public int Width
		{
			get { return _Width; }
			set { _Width = value; }
		}

		/// <summary>
		/// 数据字段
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

		/// <summary>
		/// 相邻行值相同时是否合并
		/// </summary>
		public bool Merging
		{
			get { return _Merging; }
			set { _Merging = value; }
		}
		#endregion
	}
}
