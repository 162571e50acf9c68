/*
 * Names the report sections in order; PaintRepor treats only Details specially, for merging and
 * sums.
 */
using System;

namespace ZENLEREX.Win.Reporting.Basics.Section
{
	/// <summary>
	/// 报表的节类型
	/// </summary>
	public enum SectionType : int
	{
		ReportPageHeader = 0,
		PageHeader = 1,
		GroupPageHeader = 2,
		Details = 3,
		DetailsPageFooter = 4,
		GroupPageFooter = 5,
		PageFooter = 6,
		ReportPageFooter = 7
	};
}
