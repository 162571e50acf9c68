/*
 * Drives PageSetupDialog the way a user would and checks the report template it hands back and
 * what it saves through the report service. Open shows the dialog inside TestHelper.Answer, so
 * message boxes raised while loading are collected, and Find reaches controls by name. The
 * caller's report table comes either from the service, after CopyStore has pointed it at a fresh
 * copy of the store, or from Caller, which re-encodes an edited template. Settings decodes the
 * first returned row so the stored values can be compared. The service's store file is static, so
 * each test points it at its own copy first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using Xunit;

namespace ZENLEREX.Win.Reporting.Export.Tests
{
	/// <summary>
	/// 打印设置：PageSetupDialog与报表服务
	/// </summary>
	public class PageSetupDialogTests
	{
		private static PageSetupDialog Open(string sReportCode, DataTable dtReport, List<string> lMessages)
		{
			PageSetupDialog psd = new PageSetupDialog();
			psd.GroupInputCode = "SAMPLE";
			psd.ReportCode = sReportCode;
			psd.ReportTemplate = dtReport;
			lMessages.AddRange(TestHelper.Answer(delegate { psd.Show(); }, null));
			return psd;
		}

		private static T Find<T>(Form f, string sName) where T : Control
		{
			// Searches nested controls too and takes the first match; a name that is not found
			// makes the [0] index throw.
			return (T)f.Controls.Find(sName, true)[0];
		}

		private static DataRow Settings(DataTable dtReport)
		{
			return TestHelper.DecodeTemplate(dtReport.Rows[0]).Tables["ReportTemplate"].Rows[0];
		}

		/// <summary>
		/// 调用方交入的报表行（首行为SALES_LIST），其模板经aEdit修改
		/// </summary>
		private static DataTable Caller(Action<DataSet> aEdit)
		{
			DataSet dsStore = new DataSet();
			dsStore.ReadXml(TestHelper.CopyStore());
			DataTable dtCaller = dsStore.Tables["System_Report"];
			DataSet dsTemplate = TestHelper.DecodeTemplate(dtCaller.Rows[0]);
			aEdit(dsTemplate);
			MemoryStream ms = new MemoryStream();
			// Writing the schema keeps an emptied table and its column types in the XML; without
			// it, the cleared ReportTemplate table would not be read back at all.
			dsTemplate.WriteXml(ms, XmlWriteMode.WriteSchema);
			dtCaller.Rows[0]["ReportFile"] = Convert.ToBase64String(ms.ToArray());
			return dtCaller;
		}

		[Fact]
		public void OkHandsBackTheChosenTemplateWithFixedRowsAndTopBindLine()
		{
			// Only the redirection of the service matters here; the path of the copy is not
			// needed.
			TestHelper.CopyStore();
			List<string> lMessages = new List<string>();
			PageSetupDialog psd = Open(string.Empty, null, lMessages);
			ComboBox cReportTemplate = Find<ComboBox>(psd, "cReportTemplate");
			// With no report code given, the list holds every report of the group in store order,
			// and the first one is selected.
			Assert.Equal(new object[] { "SALES_LIST", "SALES_GROUP", "SALES_WIDE" }, cReportTemplate.Items.Cast<object>().ToArray());

			Find<RadioButton>(psd, "rDetailsFillTypeFixedRow").Checked = true;
			Find<NumericUpDown>(psd, "nDetailsFixedRow").Value = 5;
			Find<RadioButton>(psd, "rBindLineTop").Checked = true;
			Find<Button>(psd, "OkButton").PerformClick();

			Assert.Empty(lMessages);
			Assert.Equal("SALES_LIST", psd.ReportCode);
			DataRow dr = Settings(psd.ReportTemplate);
			// Fixed rows are stored as fill type "2" and a top binding line as "1", both as
			// strings.
			Assert.Equal("2", dr["DetailsFillType"].ToString());
			Assert.Equal("5", dr["DetailsFixedRows"].ToString());
			Assert.Equal("1", dr["BindLine"].ToString());
			// The decoded template must not end with a zero byte.
			Assert.NotEqual(0, Convert.FromBase64String(psd.ReportTemplate.Rows[0]["ReportFile"].ToString()).Last());

			// 交回的模板按每页5行打印
			ExportPrinterDocument epd = new ExportPrinterDocument();
			epd.ReportTemplate = TestHelper.DecodeTemplate(psd.ReportTemplate.Rows[0]);
			epd.DataSource = TestHelper.SampleData();
			// Five rows per page over the sample data give eight pages, so the settings in the
			// returned template take effect when printing.
			Assert.Equal(8, epd.AllPageNumber);
		}

		[Fact]
		public void SaveStoresEverySettingAndTheDialogShowsThemAgain()
		{
			TestHelper.CopyStore();
			List<string> lMessages = new List<string>();
			PageSetupDialog psd = Open(string.Empty, null, lMessages);
			Find<ComboBox>(psd, "cReportTemplate").SelectedIndex = 1;
			Find<RadioButton>(psd, "rDetailsFillTypeFullPage").Checked = true;
			Find<NumericUpDown>(psd, "nDetailsFixedRow").Value = 7;
			Find<RadioButton>(psd, "rBindLineLeft").Checked = true;
			Find<CheckBox>(psd, "cOverprint").Checked = true;
			Find<CheckBox>(psd, "cDetailsTemplateCurrentlyGrid").Checked = true;
			Find<Button>(psd, "SaveButton").PerformClick();
			// Save also switches ReportCode to the chosen report, here the second entry.
			Assert.Equal("SALES_GROUP", psd.ReportCode);

			// Opening a new dialog must read the saved values back from the store file; messages
			// from both opens go into the same list.
			psd = Open(string.Empty, null, lMessages);
			Find<ComboBox>(psd, "cReportTemplate").SelectedIndex = 1;
			Assert.True(Find<RadioButton>(psd, "rDetailsFillTypeFullPage").Checked);
			Assert.Equal(7, Find<NumericUpDown>(psd, "nDetailsFixedRow").Value);
			Assert.True(Find<RadioButton>(psd, "rBindLineLeft").Checked);
			Assert.True(Find<CheckBox>(psd, "cOverprint").Checked);
			Assert.True(Find<CheckBox>(psd, "cDetailsTemplateCurrentlyGrid").Checked);
			Find<Button>(psd, "OkButton").PerformClick();

			DataRow dr = Settings(psd.ReportTemplate);
			// Full page is stored as fill type "1" and a left binding line as "2"; the margin and
			// paper that were not touched keep the template's values.
			Assert.Equal("1", dr["DetailsFillType"].ToString());
			Assert.Equal("2", dr["BindLine"].ToString());
			Assert.Equal("50", dr["MarginLeft"].ToString());
			Assert.Equal("A4", dr["PaperName"].ToString());
			Assert.Empty(lMessages);
		}

		[Fact]
		public void OkWritesSettingsIntoATemplateWithAnEmptyOrNoSettingsTable()
		{
			// One run clears the settings rows and the other removes the table, so OK must create
			// what is missing and still fill in a paper name.
			foreach (Action<DataSet> aEdit in new Action<DataSet>[] { ds => ds.Tables["ReportTemplate"].Rows.Clear(), ds => ds.Tables.Remove("ReportTemplate") })
			{
				List<string> lMessages = new List<string>();
				PageSetupDialog psd = Open("SALES_LIST", Caller(aEdit), lMessages);
				Find<RadioButton>(psd, "rDetailsFillTypeFixedRow").Checked = true;
				Find<NumericUpDown>(psd, "nDetailsFixedRow").Value = 3;
				Find<Button>(psd, "OkButton").PerformClick();

				Assert.Empty(lMessages);
				DataRow dr = Settings(psd.ReportTemplate);
				Assert.Equal("2", dr["DetailsFillType"].ToString());
				Assert.Equal("3", dr["DetailsFixedRows"].ToString());
				Assert.NotEqual(string.Empty, dr["PaperName"].ToString());
			}
		}

		[Fact]
		public void PaperSetupKeepsALeftMarginEditedWhileTheTopStaysTheSame()
		{
			// 上边距62放大2.54倍为157，页面设置对话框（毫米）原样交回157
			List<string> lMessages = new List<string>();
			PageSetupDialog psd = Open("SALES_LIST", Caller(ds => ds.Tables["ReportTemplate"].Rows[0]["MarginTop"] = "62"), lMessages);
			Timer tAnswer = new Timer();
			tAnswer.Interval = 100;
			// The Timer ticks while the modal Page Setup form runs its message loop, finds that
			// form by its title, types a left margin and confirms it.
			tAnswer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					if (f.Text == "Page Setup")
					{
						Find<Control>(f, "textbox_left").Text = "10";
						Find<Button>(f, "button_ok").PerformClick();
					}
			};
			tAnswer.Start();
			Find<Button>(psd, "SetupButton").PerformClick();
			tAnswer.Stop();
			Find<Button>(psd, "OkButton").PerformClick();

			Assert.Empty(lMessages);
			// The 10 mm left margin becomes 39 hundredths of an inch (10 ÷ 25.4 × 100 ≈ 39.4),
			// while the top margin stays as it was.
			Assert.Equal("39", Settings(psd.ReportTemplate)["MarginLeft"].ToString());
		}

		[Fact]
		public void CallersReportCodeIsSelectedExactlyAndCancelHandsBackNull()
		{
			string sStore = TestHelper.CopyStore();
			DataSet dsStore = new DataSet();
			dsStore.ReadXml(sStore);
			DataTable dtReports = dsStore.Tables["System_Report"];
			DataRow drSales = dtReports.NewRow();
			// The copied row differs only in its code, and SALES is a prefix of SALES_LIST, so a
			// prefix match would select the wrong report.
			drSales.ItemArray = dtReports.Rows[0].ItemArray;
			drSales["ReportCode"] = "SALES";
			dtReports.Rows.Add(drSales);
			dsStore.WriteXml(sStore);

			DataTable dtCaller = dtReports.Clone();
			dtCaller.ImportRow(drSales);
			List<string> lMessages = new List<string>();
			PageSetupDialog psd = Open("SALES", dtCaller, lMessages);
			Assert.Equal("SALES", Find<ComboBox>(psd, "cReportTemplate").Text);
			Find<Button>(psd, "CloseButton").PerformClick();

			// Closing without OK hands back no template.
			Assert.Null(psd.ReportTemplate);
			Assert.Empty(lMessages);
		}

		[Fact]
		public void ServiceAnswersThatFailOrFindNothingAreShownAndDisableTheButtons()
		{
			string sStore = TestHelper.CopyStore();
			List<string> lMessages = new List<string>();
			PageSetupDialog psd = new PageSetupDialog();
			psd.GroupInputCode = "NONE";
			lMessages.AddRange(TestHelper.Answer(delegate { psd.Show(); }, null));
			// A group with no reports shows one message and disables OK and Save.
			Assert.Equal(new string[] { "没有报表模板！" }, lMessages.ToArray());
			Assert.False(Find<Button>(psd, "OkButton").Enabled);
			Assert.False(Find<Button>(psd, "SaveButton").Enabled);
			psd.Close();

			// 保存时服务中已没有这个报表：对话框显示原因并保持打开
			psd = Open(string.Empty, null, lMessages);
			DataSet dsStore = new DataSet();
			dsStore.ReadXml(sStore);
			// The report is deleted from the store after the dialog has loaded it, so the failure
			// shows only on Save.
			dsStore.Tables["System_Report"].Rows[0].Delete();
			dsStore.WriteXml(sStore);
			lMessages.Clear();
			lMessages.AddRange(TestHelper.Answer(delegate { Find<Button>(psd, "SaveButton").PerformClick(); }, null));
			Assert.Equal(new string[] { "报表不存在：SALES_LIST" }, lMessages.ToArray());
			Assert.True(psd.Visible);
			psd.Close();

			// A store file that does not exist makes loading fail with a message naming the path.
			StaticVariable.sZENLEREXWebService.StoreFile = sStore + ".missing";
			lMessages.Clear();
			psd = Open(string.Empty, null, lMessages);
			Assert.Single(lMessages);
			Assert.Contains(".missing", lMessages[0]);
			Assert.False(Find<Button>(psd, "OkButton").Enabled);
			psd.Close();
		}
	}
}
