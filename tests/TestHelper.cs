/*
 * Shared helpers for the print and dialog tests: answering pop-up forms, loading sample data and
 * templates, redirecting the report service and turning printed pages into text. Answer runs an
 * action while a timer closes message boxes and records their text. PrintPages uses Answer to
 * print to PostScript and converts the result to text pages through external tools. The assembly
 * attribute runs tests one at a time, because they share the static store file and the open forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Reporting.Export;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Win.Reporting.Export.Tests
{
	/// <summary>
	/// 测试的公用方法：应答弹出的窗体、示例数据、报表存储与打印输出的文本
	/// </summary>
	public static class TestHelper
	{
		/// <summary>
		/// SampleData.xml and ReportStore.xml are read from the folder of the test assembly.
		/// </summary>
		public static string sDirectory = Path.GetDirectoryName(typeof(TestHelper).Assembly.Location);

		/// <summary>
		/// 执行操作，并应答期间弹出的窗体：消息窗口记下文本后关闭，另存对话框填入文件名后保存
		/// </summary>
		public static List<string> Answer(Action aAction, string sFileName)
		{
			List<string> lMessages = new List<string>();
			Timer tAnswer = new Timer();
			tAnswer.Interval = 100;
			// A Windows Forms Timer ticks only while a message loop runs, so it answers forms
			// shown modally inside the action.
			tAnswer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						// The text is read from a private field found by reflection; if that field
						// is absent, GetField returns null and the call throws.
						lMessages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
						f.Close();
					}
					else if (f.GetType().Name == "DialogForm")
					{
						foreach (Control c in f.Controls)
						{
							if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
								c.Text = sFileName;
							if (c is Button && c.Text == "Save")
								((Button)c).PerformClick();
						}
					}
				}
			};
			tAnswer.Start();
			try
			{
				aAction();
			}
			finally
			{
				// The timer is stopped even when the action throws, so it cannot answer forms in a
				// later test.
				tAnswer.Stop();
				tAnswer.Dispose();
			}
			return lMessages;
		}

		/// <summary>
		/// 示例数据
		/// </summary>
		public static DataSet SampleData()
		{
			DataSet ds = new DataSet();
			ds.ReadXml(Path.Combine(sDirectory, "SampleData.xml"));
			return ds;
		}

		/// <summary>
		/// 将报表服务指向随附存储的一个副本，返回副本的路径
		/// </summary>
		public static string CopyStore()
		{
			string sStore = Path.GetTempFileName();
			// GetTempFileName has already created an empty file, so the copy must overwrite it.
			File.Copy(Path.Combine(sDirectory, "ReportStore.xml"), sStore, true);
			StaticVariable.sZENLEREXWebService.StoreFile = sStore;
			return sStore;
		}

		/// <summary>
		/// 解出System_Report行中的报表模板
		/// </summary>
		public static DataSet DecodeTemplate(DataRow drReport)
		{
			DataSet dsTemplate = new DataSet();
			dsTemplate.ReadXml(new MemoryStream(Convert.FromBase64String(drReport["ReportFile"].ToString())));
			return dsTemplate;
		}

		/// <summary>
		/// 从存储中取得报表模板
		/// </summary>
		public static DataSet Template(string sReportCode)
		{
			DataSet dsStore = new DataSet();
			// Reads the original store, not the copy, so saves made by dialog tests never change
			// these templates; an unknown code gives null.
			dsStore.ReadXml(Path.Combine(sDirectory, "ReportStore.xml"));
			foreach (DataRow dr in dsStore.Tables["System_Report"].Rows)
				if (dr["ReportCode"].ToString() == sReportCode)
					return DecodeTemplate(dr);
			return null;
		}

		/// <summary>
		/// 打印到文件，经ps2pdf与pdftotext取得每页的文本
		/// </summary>
		public static string[] PrintPages(ExportPrinterDocument epd)
		{
			string sFile = Path.GetTempFileName();
			epd.PrinterSettings.PrintToFile = true;
			epd.PrinterSettings.PrintFileName = sFile + ".ps";
			Assert.Empty(Answer(delegate { epd.Print(); }, null));
			Process.Start("ps2pdf", sFile + ".ps " + sFile + ".pdf").WaitForExit();
			// -layout keeps the columns apart with spaces, which the tests' \s+ patterns rely on.
			Process.Start("pdftotext", "-layout " + sFile + ".pdf " + sFile + ".txt").WaitForExit();
			string sText = File.ReadAllText(sFile + ".txt");
			// pdftotext ends each page with a form feed, so cutting at the last one and splitting
			// gives one string per page; text with no form feed makes Substring throw.
			return sText.Substring(0, sText.LastIndexOf('\f')).Split('\f');
		}

		/// <summary>
		/// 去掉页中的试用版字样
		/// </summary>
		public static string[] Strip(string[] sPages)
		{
			// The array is changed in place and the same array is returned.
			for (int i = 0; i < sPages.Length; ++i)
				sPages[i] = sPages[i].Replace("试用版", "");
			return sPages;
		}
	}
}
