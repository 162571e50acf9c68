/*
 * Checks ExportPrinterDocument by printing stored templates over the sample data and reading back
 * each page's text. A test builds the document with Document, prints it with TestHelper.PrintPages
 * and removes the trial stamp with TestHelper.Strip. It then checks the page count, the page text
 * and the totals lines that Numbers picks out. Some tests first edit the settings row of the
 * template's ReportTemplate table, so the effect of fill type, fixed rows, margins or an
 * unparsable value shows in the output.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using Xunit;

namespace ZENLEREX.Win.Reporting.Export.Tests
{
	/// <summary>
	/// 打印报表：ExportPrinterDocument
	/// </summary>
	public class ExportPrinterDocumentTests
	{
		/// <summary>
		/// Each call reads fresh sample data, but the template DataSet passed in is used as it is
		/// and may be shared, as in the page-count test.
		/// </summary>
		private static ExportPrinterDocument Document(DataSet dsTemplate)
		{
			ExportPrinterDocument epd = new ExportPrinterDocument();
			epd.ReportTemplate = dsTemplate;
			epd.DataSource = TestHelper.SampleData();
			return epd;
		}

		private static string[] Numbers(string sPage, string sLabel)
		{
			// Takes the rest of the label's line and splits it on whitespace, e.g. "本页小计 165 9056"
			// gives {"165","9056"}; a bare label gives {""} because splitting an empty string
			// yields one empty element, and a missing label makes Substring throw.
			Match m = Regex.Match(sPage, sLabel + "[^\\n]*");
			return Regex.Split(m.Value.Substring(sLabel.Length).Trim(), "\\s+");
		}

		[Fact]
		public void PrintsTheListWithHeaderRowsPageNumbersAndTrialStamp()
		{
			string[] sPrinted = TestHelper.PrintPages(Document(TestHelper.Template("SALES_LIST")));
			// The trial stamp is checked on the raw pages, before Strip removes it for the
			// remaining assertions.
			Assert.Contains("试用版", sPrinted[0]);
			Assert.Contains("试用版", sPrinted[1]);
			string[] sPages = TestHelper.Strip(sPrinted);

			Assert.Equal(2, sPages.Length);
			Assert.Contains("销售订单清单", sPages[0]);
			Assert.Contains("打印日期:", sPages[0]);
			Assert.Matches("SO001\\s+东方商贸\\s+打印纸\\s+1\\s+25\\s+25", sPages[0]);
			Assert.Contains("SO033", sPages[0]);
			Assert.Contains("SO034", sPages[1]);
			Assert.Contains("SO040", sPages[1]);
			// The report title is printed only on the first page.
			Assert.DoesNotContain("销售订单清单", sPages[1]);
			Assert.Contains("页码:1", sPages[0]);
			Assert.Contains("页码:2", sPages[1]);
			Assert.Contains("共页数:2", sPages[1]);
		}

		[Fact]
		public void SubtotalRunningTotalAndTotalFollowThePages()
		{
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(Document(TestHelper.Template("SALES_LIST"))));

			// Page one's subtotal 9056 equals its running total; page two adds 1595 to reach
			// 10651, which is also the grand total, while the total line on page one prints no
			// figures.
			Assert.Equal(new string[] { "165", "9056" }, Numbers(sPages[0], "本页小计"));
			Assert.Equal(new string[] { "9056" }, Numbers(sPages[0], "累计"));
			Assert.Equal(new string[] { "" }, Numbers(sPages[0], "合计"));
			Assert.Equal(new string[] { "34", "1595" }, Numbers(sPages[1], "本页小计"));
			Assert.Equal(new string[] { "10651" }, Numbers(sPages[1], "累计"));
			Assert.Equal(new string[] { "10651" }, Numbers(sPages[1], "合计"));
		}

		[Fact]
		public void PageCountMatchesThePrintedPagesInGrossAndFixedRowsModes()
		{
			DataSet dsTemplate = TestHelper.Template("SALES_LIST");
			Assert.Equal(2, Document(dsTemplate).AllPageNumber);

			// 同一模板再交给另一个文档（先预览后打印）
			dsTemplate.Tables["ReportTemplate"].Rows[0]["DetailsFillType"] = "2";
			// DetailsFillType "2" selects a fixed number of rows per page; with seven, page one
			// ends at SO007 and page six starts at SO036, since 5 × 7 = 35 rows fill the first
			// five pages.
			dsTemplate.Tables["ReportTemplate"].Rows[0]["DetailsFixedRows"] = "7";
			ExportPrinterDocument epd = Document(dsTemplate);
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(epd));

			Assert.Equal(6, epd.AllPageNumber);
			Assert.Equal(6, sPages.Length);
			Assert.Contains("SO007", sPages[0]);
			Assert.DoesNotContain("SO008", sPages[0]);
			Assert.Contains("SO036", sPages[5]);
			Assert.Contains("共页数:6", sPages[5]);
		}

		[Fact]
		public void GroupingPrintsEachGroupOnItsOwnPagesWithItsOwnTotals()
		{
			ExportPrinterDocument epd = Document(TestHelper.Template("SALES_GROUP"));
			PreviewPrintController ppc = new PreviewPrintController();
			epd.PrintController = ppc;
			// The preview controller renders pages without output, so only the page count is
			// checked here, and no message box may appear.
			Assert.Empty(TestHelper.Answer(delegate { epd.Print(); }, null));
			Assert.Equal(3, ppc.GetPreviewPageInfo().Length);

			// The same document is printed a second time, so the preview run must leave nothing
			// that changes the pages.
			epd.PrintController = new StandardPrintController();
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(epd));

			Assert.Equal(3, sPages.Length);
			Assert.Matches("地区\\s*华北", sPages[0]);
			Assert.Matches("地区\\s*华南", sPages[2]);
			Assert.DoesNotContain("华东", sPages[2]);
			Assert.Equal(new string[] { "4488" }, Numbers(sPages[0], "合计"));
			Assert.Equal(new string[] { "2802" }, Numbers(sPages[1], "累计"));
			Assert.Equal(new string[] { "3361" }, Numbers(sPages[2], "合计"));
		}

		[Fact]
		public void WideGridGoesOnHorizontalPagesAndEnds()
		{
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(Document(TestHelper.Template("SALES_WIDE"))));

			// Two row pages times two column pages give four sheets, numbered row page then column
			// page, and all column pages of a row page come before the next row page.
			Assert.Equal(4, sPages.Length);
			Assert.Contains("页码:1-1", sPages[0]);
			Assert.Contains("页码:1-2", sPages[1]);
			Assert.Contains("页码:2-2", sPages[3]);
			Assert.Matches("单号\\s+日期\\s+客户\\s+地区\\s+城市\\s+产品", sPages[0]);
			Assert.DoesNotContain("金额", sPages[0]);
			Assert.Matches("数量\\s+单价\\s+金额", sPages[1]);
			Assert.DoesNotContain("SO001", sPages[1]);
			Assert.Matches("1\\s+25\\s+25", sPages[1]);
		}

		[Fact]
		public void TemplateMarginsReachThePageSettingsAndTheTopMarginPlacesTheRows()
		{
			DataSet dsTemplate = TestHelper.Template("SALES_LIST");
			// The margin goes to the page settings unchanged and pushes the rows down far enough
			// that SO033 no longer fits on page one.
			dsTemplate.Tables["ReportTemplate"].Rows[0]["MarginTop"] = "300";
			ExportPrinterDocument epd = Document(dsTemplate);

			Assert.Equal(50, epd.DefaultPageSettings.Margins.Left);
			Assert.Equal(300, epd.DefaultPageSettings.Margins.Top);
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(epd));
			Assert.Equal(epd.AllPageNumber, sPages.Length);
			Assert.DoesNotContain("SO033", sPages[0]);
		}

		[Fact]
		public void SomePagesStartsAtTheFirstRowOfFromPage()
		{
			ExportPrinterDocument epd = Document(TestHelper.Template("SALES_LIST"));
			epd.PrinterSettings.PrintRange = PrintRange.SomePages;
			epd.PrinterSettings.FromPage = 2;
			epd.PrinterSettings.ToPage = 2;

			// GetRow gives the zero-based index of the first row to print: page one holds SO001 to
			// SO033, so printing from page two starts at 33.
			Assert.Equal(33, epd.GetRow());
			string[] sPages = TestHelper.Strip(TestHelper.PrintPages(epd));
			Assert.Single(sPages);
			Assert.Contains("SO034", sPages[0]);
			Assert.DoesNotContain("SO033", sPages[0]);
			Assert.Contains("页码:2", sPages[0]);
		}

		[Fact]
		public void TemplateValueThatDoesNotParseIsShownAndNothingThrows()
		{
			DataSet dsTemplate = TestHelper.Template("SALES_LIST");
			dsTemplate.Tables["ReportTemplate"].Rows[0]["PaperWidth"] = "abc";

			ExportPrinterDocument epd = null;
			// The bad PaperWidth must raise exactly one message box, and the document still keeps
			// its template.
			System.Collections.Generic.List<string> lMessages = TestHelper.Answer(delegate { epd = Document(dsTemplate); }, null);

			Assert.Single(lMessages);
			Assert.NotNull(epd.ReportTemplate);
		}
	}
}
