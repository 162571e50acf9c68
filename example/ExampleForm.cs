/*
 * Runs a small host window that loads SampleData.xml from the startup folder and offers page
 * setup, print preview and export. Page setup stores the chosen template table and report code in
 * fields. Preview decodes that template and prints dsData through ExportPrinterDocument, and
 * export writes the Orders table in the format picked in the combo box. If no template has been
 * chosen yet, preview opens page setup first.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Reporting.Export;

namespace ZENLEREX.Win.Reporting.Example
{
	/// <summary>
	/// 示例：扮演宿主程序，每项工作一个按钮
	/// </summary>
	public class ExampleForm : Form
	{
		#region ExampleForm成员
		private DataSet dsData = new DataSet();
		private DataTable dtReport = null;
		private string sReportCode = string.Empty;
		private ComboBox cExpprtType = new ComboBox();
		#endregion

		public ExampleForm()
		{
			// ReadXml throws if the file is missing, so the window never opens without sample
			// data.
			dsData.ReadXml(Path.Combine(Application.StartupPath, "SampleData.xml"));
			this.Text = "报表示例";
			this.ClientSize = new System.Drawing.Size(220, 130);
			AddButton("打印设置", 10, new EventHandler(SetupButton_Click));
			AddButton("打印预览", 45, new EventHandler(PreviewButton_Click));
			AddButton("导出", 80, new EventHandler(ExportButton_Click));
			cExpprtType.DropDownStyle = ComboBoxStyle.DropDownList;
			// GetNames lists the names in ascending value order, so casting the selected index
			// back to the enum on export matches only while the values run 0, 1, 2 without gaps.
			cExpprtType.Items.AddRange(Enum.GetNames(typeof(ExportFile.ExpprtFileType)));
			cExpprtType.SelectedIndex = 0;
			cExpprtType.SetBounds(120, 82, 90, 20);
			this.Controls.Add(cExpprtType);
		}

		private void AddButton(string sText, int iTop, EventHandler ehClick)
		{
			Button b = new Button();
			b.Text = sText;
			b.SetBounds(10, iTop, 100, 26);
			b.Click += ehClick;
			this.Controls.Add(b);
		}

		#region "Event"
		private void SetupButton_Click(object sender, EventArgs e)
		{
			Export.PageSetupDialog psd = new Export.PageSetupDialog();
			psd.GroupInputCode = "SAMPLE";
			psd.ReportCode = sReportCode;
			psd.ReportTemplate = dtReport;
			psd.ShowDialog(this);
			// 取消时ReportTemplate为null，保留原来的模板
			if (psd.ReportTemplate != null)
			{
				dtReport = psd.ReportTemplate;
				sReportCode = psd.ReportCode;
			}
		}

		private void PreviewButton_Click(object sender, EventArgs e)
		{
			if (dtReport == null)
				SetupButton_Click(sender, e);
			// The second check covers a cancelled setup dialog, which leaves dtReport null.
			if (dtReport == null)
				return;
			DataSet dsTemplate = new DataSet();
			// The template is kept as Base64 text of a DataSet XML in the ReportFile column of the
			// first row.
			dsTemplate.ReadXml(new MemoryStream(Convert.FromBase64String(dtReport.Rows[0]["ReportFile"].ToString())));
			ExportPrinterDocument epd = new ExportPrinterDocument();
			epd.ReportTemplate = dsTemplate;
			epd.DataSource = dsData;
			PrintPreviewDialog ppd = new PrintPreviewDialog();
			ppd.Document = epd;
			ppd.ShowDialog(this);
		}

		private void ExportButton_Click(object sender, EventArgs e)
		{
			ExportFile ef = new ExportFile();
			ef.DataSource = dsData;
			ef.ExpprtTableName = "Orders";
			ef.ExpprtType = (ExportFile.ExpprtFileType)cExpprtType.SelectedIndex;
			ef.Export();
		}
		#endregion

		[STAThread]
		static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
