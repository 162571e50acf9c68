/*
 * Shows the print settings stored inside report templates and lets the user change and keep them.
 * On load it asks the web service for the templates of GroupInputCode and fills the combo box. It
 * then decodes the chosen template's ReportFile column, a Base64 string holding an XML DataSet,
 * into the controls and a PageSettings object. Picking another template queries that template by
 * code and decodes it the same way. Ok and Save re-encode the controls and page settings into the
 * first row of ReportTemplate; Ok keeps the change in memory only, while Save also sends it to the
 * service.
 */
using System;
using System.Drawing;
using System.Collections ;
using System.ComponentModel ;
using System.Windows.Forms;
using System.Drawing.Text ;
using System.Drawing.Printing;
using System.IO ;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.Enums;
using System.Data;

namespace ZENLEREX.Win.Reporting.Export
{
	public class PageSetupDialog : System.Windows.Forms.Form
	{
		private Crownwood.Magic.Controls.TabControl tabControl1;
		private Crownwood.Magic.Controls.TabPage tabPage1;
		private System.Windows.Forms.GroupBox gDetailsFillType;
		private System.Windows.Forms.RadioButton rDetailsFillTypeAuto;
		private System.Windows.Forms.RadioButton rDetailsFillTypeFullPage;
		private System.Windows.Forms.RadioButton rDetailsFillTypeFixedRow;
		private System.Windows.Forms.NumericUpDown nDetailsFixedRow;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cReportTemplate;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox gBindLineType;
		private System.Windows.Forms.RadioButton rBindLineNo;
		private System.Windows.Forms.RadioButton rBindLineTop;
		private System.Windows.Forms.RadioButton rBindLineLeft;
		private System.Windows.Forms.CheckBox cOverprint;
		private System.Windows.Forms.CheckBox cDetailsTemplateCurrentlyGrid;
		private ZENLEREX.Win.UserControl.XPButton CloseButton;
		private ZENLEREX.Win.UserControl.XPButton OkButton;
		private ZENLEREX.Win.UserControl.XPButton SaveButton;
		private ZENLEREX.Win.UserControl.XPButton SetupButton;
		/// <summary>
		/// Stays true until Load has filled the combo box, so the selection made while loading does
		/// not query the service; the first selection made after it is cleared does.
		/// </summary>
		private bool bOneShow = true;
		/// <summary>
		/// Margins, orientation and paper of the loaded template; null until SetupData finds a
		/// ReportTemplate row or SetupReport creates default settings, and SetupButton_Click edits
		/// this object in place.
		/// </summary>
		private PageSettings _PageSettings = null;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private string  _GroupInputCode = string.Empty;
		private string _ReportCode = string.Empty;
		/// <summary>
		/// Template rows from the service or the caller; SetupReport rewrites the ReportFile column
		/// of its first row in place, so the caller sees the edited settings through the
		/// ReportTemplate property.
		/// </summary>
		private System.Data.DataTable _ReportTemplate = null;

		public PageSetupDialog()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PageSetupDialog));
			this.tabControl1 = new Crownwood.Magic.Controls.TabControl();
			this.tabPage1 = new Crownwood.Magic.Controls.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.SetupButton = new ZENLEREX.Win.UserControl.XPButton();
			this.cDetailsTemplateCurrentlyGrid = new System.Windows.Forms.CheckBox();
			this.cOverprint = new System.Windows.Forms.CheckBox();
			this.gBindLineType = new System.Windows.Forms.GroupBox();
			this.rBindLineLeft = new System.Windows.Forms.RadioButton();
			this.rBindLineTop = new System.Windows.Forms.RadioButton();
			this.rBindLineNo = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.cReportTemplate = new System.Windows.Forms.ComboBox();
			this.gDetailsFillType = new System.Windows.Forms.GroupBox();
			this.nDetailsFixedRow = new System.Windows.Forms.NumericUpDown();
			this.rDetailsFillTypeFixedRow = new System.Windows.Forms.RadioButton();
			this.rDetailsFillTypeFullPage = new System.Windows.Forms.RadioButton();
			this.rDetailsFillTypeAuto = new System.Windows.Forms.RadioButton();
			this.CloseButton = new ZENLEREX.Win.UserControl.XPButton();
			this.OkButton = new ZENLEREX.Win.UserControl.XPButton();
			this.SaveButton = new ZENLEREX.Win.UserControl.XPButton();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.gBindLineType.SuspendLayout();
			this.gDetailsFillType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nDetailsFixedRow)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.tabControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabControl1.IDEPixelArea = true;
			this.tabControl1.Location = new System.Drawing.Point(0, -1);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.PositionTop = true;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.SelectedTab = this.tabPage1;
			this.tabControl1.Size = new System.Drawing.Size(362, 240);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
																						  this.tabPage1});
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.tabPage1.Controls.Add(this.groupBox5);
			this.tabPage1.Controls.Add(this.gBindLineType);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.cReportTemplate);
			this.tabPage1.Controls.Add(this.gDetailsFillType);
			this.tabPage1.Location = new System.Drawing.Point(0, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(362, 215);
			this.tabPage1.TabIndex = 3;
			this.tabPage1.Title = "输出设置";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.SetupButton);
			this.groupBox5.Controls.Add(this.cDetailsTemplateCurrentlyGrid);
			this.groupBox5.Controls.Add(this.cOverprint);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox5.Location = new System.Drawing.Point(6, 140);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(344, 60);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "其他设置";
			// 
			// SetupButton
			// 
			this.SetupButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.SetupButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
			this.SetupButton.Location = new System.Drawing.Point(278, 36);
			this.SetupButton.Name = "SetupButton";
			this.SetupButton.OperationState = 0;
			this.SetupButton.Size = new System.Drawing.Size(60, 22);
			this.SetupButton.StateAdd = false;
			this.SetupButton.StateBrowse = false;
			this.SetupButton.StateUpdate = false;
			this.SetupButton.TabIndex = 2;
			this.SetupButton.Text = "设置(&I)";
			this.SetupButton.Click += new System.EventHandler(this.SetupButton_Click);
			// 
			// cDetailsTemplateCurrentlyGrid
			// 
			this.cDetailsTemplateCurrentlyGrid.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cDetailsTemplateCurrentlyGrid.Location = new System.Drawing.Point(20, 38);
			this.cDetailsTemplateCurrentlyGrid.Name = "cDetailsTemplateCurrentlyGrid";
			this.cDetailsTemplateCurrentlyGrid.Size = new System.Drawing.Size(226, 18);
			this.cDetailsTemplateCurrentlyGrid.TabIndex = 1;
			this.cDetailsTemplateCurrentlyGrid.Text = "详细资料区域模板根据当前网格生成";
			// 
			// cOverprint
			// 
			this.cOverprint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cOverprint.Location = new System.Drawing.Point(20, 20);
			this.cOverprint.Name = "cOverprint";
			this.cOverprint.Size = new System.Drawing.Size(90, 18);
			this.cOverprint.TabIndex = 0;
			this.cOverprint.Text = "套打";
			// 
			// gBindLineType
			// 
			this.gBindLineType.Controls.Add(this.rBindLineLeft);
			this.gBindLineType.Controls.Add(this.rBindLineTop);
			this.gBindLineType.Controls.Add(this.rBindLineNo);
			this.gBindLineType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gBindLineType.Location = new System.Drawing.Point(226, 50);
			this.gBindLineType.Name = "gBindLineType";
			this.gBindLineType.Size = new System.Drawing.Size(124, 76);
			this.gBindLineType.TabIndex = 3;
			this.gBindLineType.TabStop = false;
			this.gBindLineType.Text = "装订线";
			// 
			// rBindLineLeft
			// 
			this.rBindLineLeft.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rBindLineLeft.Location = new System.Drawing.Point(20, 56);
			this.rBindLineLeft.Name = "rBindLineLeft";
			this.rBindLineLeft.Size = new System.Drawing.Size(90, 18);
			this.rBindLineLeft.TabIndex = 2;
			this.rBindLineLeft.Text = "页面左端";
			// 
			// rBindLineTop
			// 
			this.rBindLineTop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rBindLineTop.Location = new System.Drawing.Point(20, 36);
			this.rBindLineTop.Name = "rBindLineTop";
			this.rBindLineTop.Size = new System.Drawing.Size(90, 18);
			this.rBindLineTop.TabIndex = 1;
			this.rBindLineTop.Text = "页面上端";
			// 
			// rBindLineNo
			// 
			this.rBindLineNo.Checked = true;
			this.rBindLineNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rBindLineNo.Location = new System.Drawing.Point(20, 16);
			this.rBindLineNo.Name = "rBindLineNo";
			this.rBindLineNo.Size = new System.Drawing.Size(90, 18);
			this.rBindLineNo.TabIndex = 0;
			this.rBindLineNo.TabStop = true;
			this.rBindLineNo.Text = "无装订线";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "报表模板:";
			// 
			// cReportTemplate
			// 
			this.cReportTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cReportTemplate.Location = new System.Drawing.Point(84, 14);
			this.cReportTemplate.Name = "cReportTemplate";
			this.cReportTemplate.Size = new System.Drawing.Size(208, 20);
			this.cReportTemplate.TabIndex = 1;
			this.cReportTemplate.SelectedIndexChanged += new System.EventHandler(this.cReportTemplate_SelectedIndexChanged);
			// 
			// gDetailsFillType
			// 
			this.gDetailsFillType.Controls.Add(this.nDetailsFixedRow);
			this.gDetailsFillType.Controls.Add(this.rDetailsFillTypeFixedRow);
			this.gDetailsFillType.Controls.Add(this.rDetailsFillTypeFullPage);
			this.gDetailsFillType.Controls.Add(this.rDetailsFillTypeAuto);
			this.gDetailsFillType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gDetailsFillType.Location = new System.Drawing.Point(6, 50);
			this.gDetailsFillType.Name = "gDetailsFillType";
			this.gDetailsFillType.Size = new System.Drawing.Size(194, 76);
			this.gDetailsFillType.TabIndex = 0;
			this.gDetailsFillType.TabStop = false;
			this.gDetailsFillType.Text = "详细资料填充类型 ";
			// 
			// nDetailsFixedRow
			// 
			this.nDetailsFixedRow.Enabled = false;
			this.nDetailsFixedRow.Location = new System.Drawing.Point(100, 46);
			this.nDetailsFixedRow.Maximum = new System.Decimal(new int[] {
																			 1000,
																			 0,
																			 0,
																			 0});
			this.nDetailsFixedRow.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.nDetailsFixedRow.Name = "nDetailsFixedRow";
			this.nDetailsFixedRow.Size = new System.Drawing.Size(76, 21);
			this.nDetailsFixedRow.TabIndex = 3;
			this.nDetailsFixedRow.Value = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   0});
			// 
			// rDetailsFillTypeFixedRow
			// 
			this.rDetailsFillTypeFixedRow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rDetailsFillTypeFixedRow.Location = new System.Drawing.Point(14, 48);
			this.rDetailsFillTypeFixedRow.Name = "rDetailsFillTypeFixedRow";
			this.rDetailsFillTypeFixedRow.Size = new System.Drawing.Size(72, 18);
			this.rDetailsFillTypeFixedRow.TabIndex = 2;
			this.rDetailsFillTypeFixedRow.Text = "指定行数";
			this.rDetailsFillTypeFixedRow.CheckedChanged += new System.EventHandler(this.DetailsFillType_CheckedChanged);
			// 
			// rDetailsFillTypeFullPage
			// 
			this.rDetailsFillTypeFullPage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rDetailsFillTypeFullPage.Location = new System.Drawing.Point(102, 22);
			this.rDetailsFillTypeFullPage.Name = "rDetailsFillTypeFullPage";
			this.rDetailsFillTypeFullPage.Size = new System.Drawing.Size(72, 18);
			this.rDetailsFillTypeFullPage.TabIndex = 1;
			this.rDetailsFillTypeFullPage.Text = "整页填充";
			this.rDetailsFillTypeFullPage.CheckedChanged += new System.EventHandler(this.DetailsFillType_CheckedChanged);
			// 
			// rDetailsFillTypeAuto
			// 
			this.rDetailsFillTypeAuto.Checked = true;
			this.rDetailsFillTypeAuto.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rDetailsFillTypeAuto.Location = new System.Drawing.Point(14, 22);
			this.rDetailsFillTypeAuto.Name = "rDetailsFillTypeAuto";
			this.rDetailsFillTypeAuto.Size = new System.Drawing.Size(72, 18);
			this.rDetailsFillTypeAuto.TabIndex = 0;
			this.rDetailsFillTypeAuto.TabStop = true;
			this.rDetailsFillTypeAuto.Text = "自动";
			this.rDetailsFillTypeAuto.CheckedChanged += new System.EventHandler(this.DetailsFillType_CheckedChanged);
			// 
			// CloseButton
			// 
			this.CloseButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.CloseButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
			this.CloseButton.Location = new System.Drawing.Point(286, 246);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.OperationState = 0;
			this.CloseButton.Size = new System.Drawing.Size(77, 22);
			this.CloseButton.StateAdd = false;
			this.CloseButton.StateBrowse = false;
			this.CloseButton.StateUpdate = false;
			this.CloseButton.TabIndex = 4;
			this.CloseButton.Text = "取消(&C)";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.OkButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
			this.OkButton.Location = new System.Drawing.Point(186, 246);
			this.OkButton.Name = "OkButton";
			this.OkButton.OperationState = 0;
			this.OkButton.Size = new System.Drawing.Size(77, 22);
			this.OkButton.StateAdd = false;
			this.OkButton.StateBrowse = false;
			this.OkButton.StateUpdate = false;
			this.OkButton.TabIndex = 5;
			this.OkButton.Text = "确定(&O)";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// SaveButton
			// 
			this.SaveButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
			this.SaveButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
			this.SaveButton.Location = new System.Drawing.Point(0, 246);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.OperationState = 0;
			this.SaveButton.Size = new System.Drawing.Size(77, 22);
			this.SaveButton.StateAdd = false;
			this.SaveButton.StateBrowse = false;
			this.SaveButton.StateUpdate = false;
			this.SaveButton.TabIndex = 6;
			this.SaveButton.Text = "保存(&S)";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// PageSetupDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(364, 274);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PageSetupDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "打印设置";
			this.Load += new System.EventHandler(this.PageSetupDialog_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.gBindLineType.ResumeLayout(false);
			this.gDetailsFillType.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nDetailsFixedRow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Read in Load as the query value that lists the templates, so it must be set before the
		/// form is shown.
		/// </summary>
		public string  GroupInputCode
		{
			get
			{
				return _GroupInputCode;
			}
			set
			{
				_GroupInputCode = value;
			}
		}
		/// <summary>
		/// On input, the template code to preselect; after Ok or a successful Save it holds the
		/// code shown in the combo box.
		/// </summary>
		public string  ReportCode
		{
			get
			{
				return _ReportCode;
			}
			set
			{
				_ReportCode = value;
			}
		}
		/// <summary>
		/// On input, the already loaded template matching ReportCode, which is decoded without a
		/// new query; after Cancel it is null.
		/// </summary>
		public System.Data.DataTable  ReportTemplate
		{
			get
			{
				return _ReportTemplate;
			}
			set
			{
				_ReportTemplate = value;
			}
		}
		
		/// <summary>
		/// Shared by all three fill type radio buttons; the row count only matters for the
		/// fixed-rows type, so the spin box is enabled only while that button is checked.
		/// </summary>
		private void DetailsFillType_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rDetailsFillTypeFixedRow.Checked)
				nDetailsFixedRow.Enabled = true;
			else
				nDetailsFixedRow.Enabled = false;
		}
		#region DataAccess
		private void PageSetupDialog_Load(object sender, System.EventArgs e)
		{
			AccessDataSet ads=new AccessDataSet();			
			// Load and the selection handler send the same operation and differ only in the
			// condition row: here GroupInputCode selects the list, there ReportCode selects one
			// template.
			DataSet inDS=ads.CreatInDataSet("Report_QueryOneOperation");
			//设置参数
			CreatorQueryConditionTable cqct=new CreatorQueryConditionTable();
			DataTable ccDT=cqct.Creator();
			DataRow newQueryRow=ccDT.NewRow();
			newQueryRow["Name"]="GroupInputCode";
			newQueryRow["Value"]=GroupInputCode;
			ccDT.Rows.Add(newQueryRow);
			inDS.Tables.Add(ccDT);
			
			DataSet resultDS=null;
			// On success the service fills resultDS; on failure its Exception table carries the
			// message shown to the user.
			if(StaticVariable.sZENLEREXWebService.Execute(inDS ,ref resultDS))
			{
				DataTable dtReports=resultDS.Tables["System_Report"];
				if(dtReports.Rows.Count!=0)
				{
					string sReportCode="";
					// Each returned row adds its trimmed ReportCode to the combo box, in the order
					// the service returned them.
					foreach(DataRow dr in dtReports.Rows)
					{
						sReportCode= dr["ReportCode"].ToString().Trim();
						cReportTemplate.Items.Add(sReportCode);
					}
					if(ReportCode!=string.Empty)
					{
						// FindStringExact selects the code equal to ReportCode, not one that only
						// starts with it.
						int iReport=cReportTemplate.FindStringExact(ReportCode);
						if(iReport!=-1)
						{
							// Selecting here does not query the service because bOneShow is still
							// true; the template passed in through ReportTemplate is decoded
							// instead.
							cReportTemplate.SelectedIndex=iReport;
							//初始化
							SetupData(ReportTemplate);
						}
					}
					// From here on, selection changes query the service. If ReportCode matched
					// nothing, selecting index 0 fires SelectedIndexChanged and loads the first
					// template, e.g. code B with list A, C loads A.
					bOneShow=false;
					if(cReportTemplate.SelectedIndex<0)
						cReportTemplate.SelectedIndex=0;
				}
				else
				{
					MessageWindow.Show("没有报表模板！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error );
					// With no templates there is nothing to rewrite, so Ok and Save are disabled
					// and only Cancel remains.
					OkButton.Enabled=false;
					SaveButton.Enabled=false;
				}
			}
			else
			{
				MessageWindow.Show(resultDS.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				OkButton.Enabled=false;
				SaveButton.Enabled=false;
			}
		}
		private void cReportTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(bOneShow)
				return;
			if(cReportTemplate.Items.Count==0)
				return;
			AccessDataSet ads=new AccessDataSet();			
			DataSet inDS=ads.CreatInDataSet("Report_QueryOneOperation");
			//设置参数
			CreatorQueryConditionTable cqct=new CreatorQueryConditionTable();
			DataTable ccDT=cqct.Creator();
			DataRow newQueryRow=ccDT.NewRow();
			newQueryRow["Name"]="ReportCode";
			// Text is the selected code, since the list is a DropDownList of codes.
			newQueryRow["Value"]=cReportTemplate.Text;
			ccDT.Rows.Add(newQueryRow);
			inDS.Tables.Add(ccDT);
			
			DataSet resultDS=null;
			if(StaticVariable.sZENLEREXWebService.Execute(inDS ,ref resultDS))
			{
				DataTable dtReports=resultDS.Tables["System_Report"];
				// SetupData replaces ReportTemplate with this table only when it has rows.
				SetupData(dtReports);
			}
			else
				MessageWindow.Show(resultDS.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		#endregion
		#region func
		/// <summary>
		/// Decodes the first row's ReportFile into the controls and _PageSettings. With no rows it
		/// only shows an error; with no ReportTemplate table in the file it resets to the designer
		/// defaults; with an empty ReportTemplate table it returns and leaves the controls as they
		/// were.
		/// </summary>
		private void SetupData(DataTable dtReports)
		{
			if(dtReports.Rows.Count !=0)
			{
				ReportTemplate=dtReports;
				MemoryStream ms=new MemoryStream(Convert.FromBase64String(dtReports.Rows[0]["ReportFile"].ToString()));
				DataSet DSReport=new DataSet();
				DSReport.ReadXml(ms);
				DataTable reportTemplate=DSReport.Tables["ReportTemplate"];
				if(reportTemplate!=null)
				{
					if(reportTemplate.Rows.Count==0)
						return;
					DataRow dr=reportTemplate.Rows[0] ;
					// Every field is parsed from its string form, so a missing or malformed value
					// throws here before any control changes.
					int iDetailsFillType=int.Parse(dr["DetailsFillType"].ToString() );
					int iDetailsFixedRows=int.Parse(dr["DetailsFixedRows"].ToString() );
					int iBindLine=int.Parse(dr["BindLine"].ToString() );
					bool bOverprint=bool.Parse(dr["Overprint"].ToString() );
					bool bDetailsTemplateCurrentlyGrid=bool.Parse(dr["DetailsTemplateCurrentlyGrid"].ToString() );
					int  iMarginTop=int.Parse(dr["MarginTop"].ToString() );
					int  iMarginBottom=int.Parse(dr["MarginBottom"].ToString() );
					int  iMarginLeft=int.Parse(dr["MarginLeft"].ToString() );
					int  iMarginRight=int.Parse(dr["MarginRight"].ToString() );
					bool  bLandscape=bool.Parse(dr["Landscape"].ToString() );
					string sPaperName=dr["PaperName"].ToString();
					int iPaperHeight=int.Parse(dr["PaperHeight"].ToString() );
					int iPaperWidth=int.Parse(dr["PaperWidth"].ToString() );

					// A value matching none of the three members leaves the radio buttons
					// unchanged; the same holds for the bind line values below.
					if(iDetailsFillType==(int)PrintDetailsFillType.Gross)
						rDetailsFillTypeAuto.Checked=true;
					else if(iDetailsFillType==(int)PrintDetailsFillType.FullPage)
						rDetailsFillTypeFullPage.Checked=true;
					else if(iDetailsFillType==(int)PrintDetailsFillType.FixedRows)
						rDetailsFillTypeFixedRow.Checked=true;

					// 0 means no bind line; Longitudina maps to the top button and transverse to
					// the left button.
					if(iBindLine==0)
						rBindLineNo.Checked=true;
					else if(iBindLine==(int)BindLineType.Longitudina)
						rBindLineTop.Checked=true;
					else if(iBindLine==(int)BindLineType.transverse)
						rBindLineLeft.Checked=true;

					cOverprint.Checked=bOverprint;
					cDetailsTemplateCurrentlyGrid.Checked=bDetailsTemplateCurrentlyGrid;
					// The stored row count must lie within the spin box range of 1 to 1000, or
					// NumericUpDown throws.
					nDetailsFixedRow.Value=iDetailsFixedRows;

					_PageSettings=new PageSettings();
					Margins margins=new Margins() ;
					margins.Top=iMarginTop;
					margins.Bottom=iMarginBottom;
					margins.Left=iMarginLeft;
					margins.Right=iMarginRight;

					_PageSettings.Margins=margins;
					_PageSettings.Landscape=bLandscape;

					// The stored name and size are a fallback; if the default printer lists a
					// paper with the same name, that printer's PaperSize replaces it, and the last
					// such match wins.
					PaperSize ppS=new PaperSize(sPaperName,iPaperWidth,iPaperHeight);
					PrintDocument pD=new PrintDocument();
					System.Collections.IEnumerator paperSizes=pD.PrinterSettings.PaperSizes.GetEnumerator();
					while(paperSizes.MoveNext())
						if(((PaperSize)paperSizes.Current).PaperName==sPaperName)
							ppS=((PaperSize)paperSizes.Current);
					_PageSettings.PaperSize=ppS;
				}
				else
				{
					rDetailsFillTypeAuto.Checked=true;
					nDetailsFixedRow.Value=10;
				}
			}
			else
				MessageWindow.Show("没有报表模板！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error );

		}
		#endregion
		#region "Event"
		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			// Clearing ReportTemplate leaves the caller without a template after Cancel, whereas
			// Ok and Save leave the edited one.
			ReportTemplate=null;
			this.Close();
		}

		/// <summary>
		/// Writes the edited settings into ReportTemplate in memory only; nothing is sent to the
		/// service.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			//更新
			SetupReport();
			ReportCode=cReportTemplate.Text;
			this.Close();
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			SetupReport();
			//保存
			AccessDataSet ads=new AccessDataSet();			
			DataSet inDs=ads.CreatInDataSet("Report_UpdateOperation");
			
			// The table itself is renamed before it is copied, so ReportTemplate keeps the name
			// Report afterwards; the copy goes into the update request.
			ReportTemplate.TableName="Report";
			inDs.Tables.Add(ReportTemplate.Copy());

			DataSet resultDS=null;

			if(StaticVariable.sZENLEREXWebService.Execute(inDs,ref resultDS))
			{
				ReportCode=cReportTemplate.Text;
				this.Close();
			}
			else
			{
				// Messages longer than 200 characters are replaced by a short generic warning;
				// shorter ones are shown trimmed.
				if(resultDS.Tables["Exception"].Rows[0]["Message"].ToString().Length > 200)
				{
					MessageWindow.Show("保存失败！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else
				{
					MessageWindow.Show(resultDS.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error );
				}
			}
			inDs.Dispose();
		}
		/// <summary>
		/// Re-encodes the control values into ReportTemplate's first row. It decodes ReportFile,
		/// creates the ReportTemplate table with its 13 columns if absent, then edits the first row
		/// or builds a new one. Finally it writes the XML with its schema back as Base64, keeping
		/// the other tables in the file as they were read.
		/// </summary>
		private void SetupReport()
		{
			MemoryStream ms=new MemoryStream(Convert.FromBase64String( ReportTemplate.Rows[0]["ReportFile"].ToString()));
			DataSet DSReport=new DataSet();
			DSReport.ReadXml(ms);
			#region 数据准备
			DataTable dtReportTemplate=DSReport.Tables["ReportTemplate"];
			// 模板中没有设置表时，按下面写入的列建立
			if(dtReportTemplate==null)
			{
				dtReportTemplate=DSReport.Tables.Add("ReportTemplate");
				foreach(string sColumn in new string[]{"DetailsFillType","DetailsFixedRows","BindLine","Overprint","DetailsTemplateCurrentlyGrid","MarginTop","MarginBottom","MarginLeft","MarginRight","Landscape","PaperName","PaperHeight","PaperWidth"})
					dtReportTemplate.Columns.Add(sColumn);
			}
			DataRow dr;
			if(dtReportTemplate.Rows.Count==0)
				dr=dtReportTemplate.NewRow();
			else
				dr=dtReportTemplate.Rows[0];
			int iDetailsFillType=(int)PrintDetailsFillType.Gross;
			int iDetailsFixedRows=10;
			int iBindLine=0;
			// Radio buttons in one group exclude each other, so at most one of these checks
			// applies; with none checked the defaults above remain.
			if(rDetailsFillTypeAuto.Checked)
				iDetailsFillType=(int)PrintDetailsFillType.Gross;
			if(rDetailsFillTypeFullPage.Checked)
				iDetailsFillType=(int)PrintDetailsFillType.FullPage;
			if(rDetailsFillTypeFixedRow.Checked)
				iDetailsFillType=(int)PrintDetailsFillType.FixedRows;
			// The row count is stored whatever fill type is chosen.
			iDetailsFixedRows=Convert.ToInt32(nDetailsFixedRow.Value);
			if(rBindLineNo.Checked)
				iBindLine=0;
			if(rBindLineTop.Checked)
				iBindLine=(int)BindLineType.Longitudina;
			if(rBindLineLeft.Checked)
				iBindLine=(int)BindLineType.transverse;
			bool bOverprint=cOverprint.Checked;
			bool bDetailsTemplateCurrentlyGrid=cDetailsTemplateCurrentlyGrid.Checked;
			dr["DetailsFillType"]=iDetailsFillType;
			dr["DetailsFixedRows"]=iDetailsFixedRows;
			dr["BindLine"]=iBindLine;
			dr["Overprint"]=bOverprint;
			dr["DetailsTemplateCurrentlyGrid"]=bDetailsTemplateCurrentlyGrid;

			// 载入的模板没有页面设置时，用默认打印机的页面设置
			if(_PageSettings==null)
				_PageSettings=new PageSettings();
			dr["MarginTop"]=_PageSettings.Margins.Top;
			dr["MarginBottom"]=_PageSettings.Margins.Bottom;
			dr["MarginLeft"]=_PageSettings.Margins.Left;
			dr["MarginRight"]=_PageSettings.Margins.Right;
			dr["Landscape"]=_PageSettings.Landscape;
			dr["PaperName"]=_PageSettings.PaperSize.PaperName;
			dr["PaperHeight"]=_PageSettings.PaperSize.Height;
			dr["PaperWidth"]=_PageSettings.PaperSize.Width;
			// A new row joins the table only after every column is set; an existing row has
			// already been edited in place.
			if(dtReportTemplate.Rows.Count==0)
				dtReportTemplate.Rows.Add(dr);

			ms=new MemoryStream();
			// WriteSchema stores the table layout with the data, so the ReadXml in SetupData
			// rebuilds the same tables.
			DSReport.WriteXml(ms,XmlWriteMode.WriteSchema);
			byte[] b=ms.ToArray();
			ReportTemplate.Rows[0]["ReportFile"]=Convert.ToBase64String(b);	
			#endregion
		}
		/// <summary>
		/// Opens the standard page setup dialog on _PageSettings itself, so changes the dialog
		/// makes land directly in the settings that SetupReport saves.
		/// </summary>
		private void SetupButton_Click(object sender, System.EventArgs e)
		{
			Margins mar=new Margins();
			try
			{
				// _PageSettings is created by SetupData, or by SetupReport on Ok or Save, so the
				// button does nothing until a template with settings has been loaded.
				if(_PageSettings==null)
					return;
				//出现问题（尺寸单位不一致）
				mar.Top=_PageSettings.Margins.Top;
				mar.Bottom=_PageSettings.Margins.Bottom;
				mar.Left=_PageSettings.Margins.Left;
				mar.Right=_PageSettings.Margins.Right;

				// Each margin is scaled by 2.54 and rounded before the dialog opens, for example
				// Top 100 becomes 254. The copy in mar keeps the unscaled values, which come back
				// when the dialog is not closed with OK or fails.
				_PageSettings.Margins.Top=Convert.ToInt32(_PageSettings.Margins.Top*2.54f);
				_PageSettings.Margins.Bottom=Convert.ToInt32(_PageSettings.Margins.Bottom*2.54f);
				_PageSettings.Margins.Left=Convert.ToInt32(_PageSettings.Margins.Left*2.54f);
				_PageSettings.Margins.Right=Convert.ToInt32(_PageSettings.Margins.Right*2.54f);


				System.Windows.Forms.PageSetupDialog pg=new System.Windows.Forms.PageSetupDialog();
				pg.PageSettings=_PageSettings;
				//对话框出错时会保持上次设置
				if(pg.ShowDialog()!=DialogResult.OK)
				{

					// pg.PageSettings is the same object as _PageSettings, so this puts the
					// unscaled margins back into it.
					pg.PageSettings.Margins=mar;
				}
			}
			catch(Exception ex)
			{
				// Restoring from mar undoes any scaling already applied before the failure.
				_PageSettings.Margins=mar;
				MessageWindow.Show(ex.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error );
			}
		}
		#endregion
	}
}
