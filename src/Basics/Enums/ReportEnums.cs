using System;

namespace ZENLEREX.Win.Reporting.Basics.Enums
{
	/// <summary>
	/// 细节填充类型：0 自动、1 整页填充、2 约定行数
	/// </summary>
	public enum PrintDetailsFillType : int { Gross = 0, FullPage = 1, FixedRows = 2 };

	/// <summary>
	/// 装订线类型：1 页面上端、2 页面左端
	/// </summary>
	public enum BindLineType : int { Longitudina = 1, transverse = 2 };

	/// <summary>
	/// 元素类型(Label、Line、Gird、Cell)与字段类型(Field、Subtotal、ProgressiveTotal、Total)
	/// </summary>
	public enum ReportElementType : int { Label = 0, Line = 1, Gird = 2, Cell = 3, Field = 4, Subtotal = 5, ProgressiveTotal = 6, Total = 7 };

	/// <summary>
	/// 元素是否适合打印宽度：Deficit 表示余下部分留给下一横向页
	/// </summary>
	public enum PageSizeAdapt : int { Adapt = 0, Deficit = 1 };

	/// <summary>
	/// 打印方式
	/// </summary>
	public enum PaintReporType : int { OnPrint = 0 };

	/// <summary>
	/// 标签类型：普通标签、本页页码、共页数
	/// </summary>
	public enum LabelElementType : int { General = 0, PageNumber = 1, AllPageNumber = 2 };
}
