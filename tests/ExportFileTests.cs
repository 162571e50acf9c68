/*
 * Tests ExportFile with xUnit. Each test exports through the Export helper, which fixes the
 * separator to a semicolon, writes to a new temporary path through TestHelper.Answer and asserts
 * that call gives an empty result. The file is then read back with the system default encoding.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Xunit;

namespace ZENLEREX.Win.Reporting.Export.Tests
{
	/// <summary>
	/// 导出文件：ExportFile
	/// </summary>
	public class ExportFileTests
	{
		private static string Export(DataSet dsData, ExportFile.ExpprtFileType eType, string sTableName)
		{
			// A GUID name keeps runs from sharing a file, so the no-file test sees only its own
			// output.
			string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".out");
			ExportFile ef = new ExportFile();
			ef.DataSource = dsData;
			ef.ExpprtType = eType;
			ef.ExpprtTableName = sTableName;
			ef.Separator = ";";
			Assert.Empty(TestHelper.Answer(delegate { ef.Export(); }, sFile));
			return sFile;
		}

		[Fact]
		public void TxtJoinsTheNamedTablesColumnsWithSeparatorAndEndsEachRowWithCrLf()
		{
			string sText = File.ReadAllText(Export(TestHelper.SampleData(), ExportFile.ExpprtFileType.TXT, "Orders"), Encoding.Default);

			string[] sLines = sText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			// Each of the 40 order rows ends in CRLF, so splitting leaves an empty 41st piece.
			Assert.Equal(41, sLines.Length);
			Assert.Equal("SO001;2026-11-01;东方商贸;华北;北京;打印纸;1;25;25", sLines[0]);
			Assert.Equal(string.Empty, sLines[40]);
		}

		[Fact]
		public void ExcelUsesTabsWhateverTheSeparatorAndAnEmptyNameTakesTheFirstTable()
		{
			DataSet dsData = TestHelper.SampleData();
			Assert.StartsWith("SO001\t2026-11-01\t东方商贸\t", File.ReadAllText(Export(dsData, ExportFile.ExpprtFileType.EXCEL, "Orders"), Encoding.Default));
			Assert.Equal("销售订单清单\r\n", File.ReadAllText(Export(dsData, ExportFile.ExpprtFileType.EXCEL, string.Empty), Encoding.Default));
		}

		[Fact]
		public void ValuesHoldingTheSeparatorAQuoteOrALineBreakAreQuoted()
		{
			DataSet dsData = new DataSet();
			DataTable dtNotes = dsData.Tables.Add("Notes");
			dtNotes.Columns.Add("Code");
			dtNotes.Columns.Add("Text");
			dtNotes.Rows.Add("A;1", "说\"明\"\r\n第二行");
			dtNotes.Rows.Add("B\t2", "备注");

			// Values holding the separator, a quote or a line break are quoted, with inner quotes
			// doubled. A tab counts only in EXCEL, where it is the separator, so which value is
			// quoted changes between the two formats.
			Assert.Equal("\"A;1\";\"说\"\"明\"\"\r\n第二行\"\r\nB\t2;备注\r\n", File.ReadAllText(Export(dsData, ExportFile.ExpprtFileType.TXT, "Notes"), Encoding.Default));
			Assert.Equal("A;1\t\"说\"\"明\"\"\r\n第二行\"\r\n\"B\t2\"\t备注\r\n", File.ReadAllText(Export(dsData, ExportFile.ExpprtFileType.EXCEL, "Notes"), Encoding.Default));
		}

		[Fact]
		public void XmlWritesEveryTable()
		{
			DataSet dsRead = new DataSet();
			// The table name is passed, but the XML output still holds the Header table as well.
			dsRead.ReadXml(Export(TestHelper.SampleData(), ExportFile.ExpprtFileType.XML, "Orders"));

			Assert.Equal(1, dsRead.Tables["Header"].Rows.Count);
			Assert.Equal(40, dsRead.Tables["Orders"].Rows.Count);
		}

		[Fact]
		public void NoDataSourceOrAnUnknownTableWritesNoFile()
		{
			Assert.False(File.Exists(Export(null, ExportFile.ExpprtFileType.TXT, string.Empty)));
			Assert.False(File.Exists(Export(TestHelper.SampleData(), ExportFile.ExpprtFileType.TXT, "Missing")));
		}
	}
}
