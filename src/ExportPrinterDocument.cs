/*
 * Prints a report described by a template DataSet against a data DataSet, as a PrintDocument
 * subclass. Setting ReportTemplate caches the template tables, picks one row per section type and
 * runs InitializePrintInfo, which sets page settings, section heights and sizes in 96-per-inch
 * units. DataSource must be set after it, because its setter simulates the layout in
 * GetAllPageNumber using those sizes. OnBeginPrint resets the job cursors and prepares the total
 * tables and, when grouping, the group table. Each OnPrintPage call paints one page through
 * PaintPage and PaintDetails, which share a Y cursor, a data row cursor and flags that decide
 * whether another page follows.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using ZENLEREX.Win.Reporting.Basics;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.Enums;
using ZENLEREX.Win.Reporting.Basics.Section;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Reporting.Export
{
	/// <summary>
	/// 描述 报表上打印输出信息。
	/// </summary>
	public class ExportPrinterDocument : PrintDocument
	{
		#region ExportPrinterDocument成员与构造函数

		#region ExportPrinterDocument成员

		/// <summary>
		/// Template tables cached by the ReportTemplate setter. Each ElementList row carries the
		/// SectionName of one element, and the setter adds a PaintCol column to that table.
		/// </summary>
		private DataTable dtReportTemplate = null;
		private DataTable dtSections = null;
		private DataTable dtElementList = null;
		private DataTable dtGridColumnElement = null;
		/// <summary>
		/// Section rows picked by SectionType in the ReportTemplate setter; if a type appears
		/// twice, the later row is kept. InitializePrintInfo reads all of them once
		/// drReportPageHeader is set.
		/// </summary>
		private DataRow drReportPageHeader = null;
		private DataRow drPageHeader = null;
		private DataRow drDetails =null;
		private DataRow drReportPageFooter = null;
		private DataRow drPageFooter = null;
		private DataRow drGroupPageHeader = null;
		private DataRow drGroupPageFooter = null;
		private DataRow drDetailsPageFooter = null;
		/// <summary>
		/// Index of the next data row to paint in Details. It is reset for each job and each group,
		/// and rewound when rows must be painted again for columns that did not fit across.
		/// </summary>
		private int iDetailsCurrentPrintRow = 0;
		/// <summary>
		/// Paper and margin sizes in 96-per-inch units, filled by InitializePrintInfo. Height and
		/// width are already swapped for landscape.
		/// </summary>
		private int iPaperSizeHeight = 0;
		private int iPaperSizeWidth = 0;
		private int iMarginsBottom = 0;
		private int iMarginsTop = 0;
		private int iMarginsLeft = 0;
		private int iMarginsRight = 0;
		private bool bOverprint = false;
		private int iBindLineType = 0;
		/// <summary>
		/// Each table holds one row. Its columns are named by data source plus field name and start
		/// at 0. Subtotal is cleared after every details page footer; progressive total is cleared
		/// only per job or per group.
		/// </summary>
		private DataTable dtSubtotal = null;
		private DataTable dtProgressiveTotal = null;
		private DataTable dtTotal = null;
		private bool bLinkPrint = false;
		private bool bGroupingPrint = false;
		public string sDetailsDataSource = string.Empty;
		private string sGroupPageHeaderDataSource = string.Empty;
		private string sGroupingConnection = string.Empty;
		/// <summary>
		/// Parallel lists of column names from GroupingConnection. Entry i of the group header list
		/// is matched against entry i of the details list.
		/// </summary>
		private ArrayList aGroupPageHeaderColumn = null;
		private ArrayList aDetailsColumn = null;
		/// <summary>
		/// One row per group. Its row count is taken in OnBeginPrint, and iGroupIndex walks through
		/// it group by group.
		/// </summary>
		private DataTable dtGroupingMainTable = null;
		private int iGroupingMainTableRowsCount = 0;
		/// <summary>
		/// Section heights taken from each section's EditRegionHeight. They move the Y cursor and
		/// test whether the next block fits.
		/// </summary>
		private int iReportPageHeaderHeight = 0;
		private int iPageHeaderHeight = 0;
		private int iDetailsHeight = 0;
		private int iDetailsPageFooterHeight = 0;
		private int iPageFooterHeight = 0;
		private int iReportPageFooterHeight = 0;
		private int iGroupPageHeaderHeight = 0;

		private int iDetailsDataRowsCount = 0;
		
		/// <summary>
		/// 输出打印类型
		/// </summary>
		private PrintDetailsFillType eDetailsFillType = PrintDetailsFillType.Gross;
		
		/// <summary>
		/// 约定的行数
		/// </summary>
		private int iDetailsFixedRows = 10;
		
		/// <summary>
		/// Vertical page number. Horizontally split pages share it, while iHorizontalPageNumber
		/// counts their parts and stays 0 until a split happens in the job.
		/// </summary>
		private int iPageNumber = 0;
		private int iHorizontalPageNumber = 0;
		
		/// <summary>
		/// bReportPageFooterPagination means the report page footer did not fit and needs the next
		/// page. bHorizontalPagination means an element was cut at the right edge.
		/// bDetailsHorizontalPagination lets PaintPage run details again after bEndPage is set.
		/// </summary>
		private bool bReportPageFooterPagination = false;
		private bool bHorizontalPagination = false;
		private bool bDetailsHorizontalPagination = true;
		
		/// <summary>
		/// Set once the last data row is reached, or once no further header and row fit on the
		/// page.
		/// </summary>
		private bool bEndPage = false;
		/// <summary>
		/// PaintCol values collected while painting detail rows and written back to ElementList
		/// after the row loop. The array is sized from the details element count the first time it
		/// is needed.
		/// </summary>
		private int[] iArrDetailsPaintCol = null;
		/// <summary>
		/// Page number labels held back by GetNewElement and painted by PaintPageNumberElement
		/// after OnPrintPage has settled the page's flags.
		/// </summary>
		private ArrayList arrPageNumberElement = new ArrayList();

		private DataSet _ReportTemplate = null;
		private DataSet _DataSource = null;

		private TemplateStructure _TemplateStructure = new TemplateStructure();
		private PaintRepor _PaintRepor = new PaintRepor();

		/// <summary>
		/// Result of CommonFunction.Decrypto(true). It is shown in place of the
		/// RegistrationCompanyName label and compared with a fixed text in PaintProbationInfo.
		/// </summary>
		private string sEncryptionCo = string.Empty;
		private Point pEncryptionLocation = Point.Empty;
		
		private int _AllPageNumber = 1;
		
		/// <summary>
		/// Shared Y cursor. OnPrintPage resets it to the top margin for each page, and each section
		/// painter advances it in turn.
		/// </summary>
		private int iMoveLocationY = 0;
		
		/// <summary>
		/// 分组项索引
		/// </summary>
		private int iGroupIndex = 0;
		/// <summary>
		/// 创建打印数据源
		/// </summary>
		private bool bCreatePrintDataSource = true;

		// 当宽度变量时的标记
		private bool bDetailsWidthDeficit = false;
		#endregion

		#region ExportPrinterDocument构造函数
		public ExportPrinterDocument()
		{
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			sEncryptionCo = CommonFunction.Decrypto(true);
		}
		#endregion

		#endregion

		#region 属性
		
		/// <summary>
		/// 报表模板。
		/// </summary>
		[Browsable(true),DefaultValue(null),Category("数据"),Description("报表模板")]
		public DataSet ReportTemplate
		{
			get
			{
				return _ReportTemplate;
			}
			set
			{
				// Assigning the same DataSet again does nothing, so section rows and print
				// settings are recomputed only for a new template object.
				if(_ReportTemplate != value)
				{
					_ReportTemplate = value;

					if(ReportTemplate != null)
					{
						dtReportTemplate = ReportTemplate.Tables["ReportTemplate"];
						dtSections       = ReportTemplate.Tables["Sections"];
						dtElementList    = ReportTemplate.Tables["ElementList"];
						// Adds a per-element PaintCol cursor to ElementList, starting at 0, unless a
						// template printed before already has it.
						DataColumn dc = new DataColumn("PaintCol");
						dc.DefaultValue = 0;
						if (!dtElementList.Columns.Contains("PaintCol"))
							dtElementList.Columns.Add(dc);
						// GridColumnElement is optional. Without it, grid elements in the details
						// page footer add no total columns in OnBeginPrint.
						if (ReportTemplate.Tables.Contains("GridColumnElement"))
							dtGridColumnElement = ReportTemplate.Tables["GridColumnElement"];
					}

					if(dtReportTemplate != null && dtReportTemplate.Rows.Count > 0)
					{
						DataRow drReportTemplate = dtReportTemplate.Rows[0];
						// DetailsFillType and DetailsFixedRows must be present. Enum.Parse and
						// int.Parse throw on bad values, and this setter has no catch, so the
						// exception reaches the caller.
						eDetailsFillType = (PrintDetailsFillType)Enum.Parse(typeof(PrintDetailsFillType), drReportTemplate["DetailsFillType"].ToString());
						iDetailsFixedRows = int.Parse(drReportTemplate["DetailsFixedRows"].ToString());
						// Each optional column is read only if present, so a missing one keeps the
						// field's previous value.
						if (dtReportTemplate.Columns.Contains("GroupingPrint"))
							bGroupingPrint = bool.Parse(drReportTemplate["GroupingPrint"].ToString());
						if (dtReportTemplate.Columns.Contains("LinkPrint"))
							bLinkPrint = bool.Parse(drReportTemplate["LinkPrint"].ToString());
						if (dtReportTemplate.Columns.Contains("DetailsDataSource"))
							sDetailsDataSource = drReportTemplate["DetailsDataSource"].ToString();
						if (dtReportTemplate.Columns.Contains("GroupPageHeaderDataSource"))
							sGroupPageHeaderDataSource = drReportTemplate["GroupPageHeaderDataSource"].ToString();
						if (dtReportTemplate.Columns.Contains("GroupingConnection"))
							sGroupingConnection = drReportTemplate["GroupingConnection"].ToString();
					}

					if(dtSections != null)
					{
						foreach(DataRow dr in dtSections.Rows)
						{
							// Rows of an unlisted SectionType are ignored. A value that is neither
							// a SectionType name nor a number makes Enum.Parse throw.
							switch((SectionType)Enum.Parse(typeof(SectionType), dr["SectionType"].ToString()))
							{
								case SectionType.Details:
								{
									drDetails = dr;
									break;
								}
								case SectionType.DetailsPageFooter:
								{
									drDetailsPageFooter = dr;
									break;
								}
								case SectionType.GroupPageFooter:
								{
									drGroupPageFooter = dr;
									break;
								}
								case SectionType.GroupPageHeader:
								{
									drGroupPageHeader = dr;
									break;
								}
								case SectionType.PageFooter:
								{
									drPageFooter = dr;
									break;
								}
								case SectionType.PageHeader:
								{
									drPageHeader = dr;
									break;
								}
								case SectionType.ReportPageFooter:
								{
									drReportPageFooter = dr;
									break;
								}
								case SectionType.ReportPageHeader:
								{
									drReportPageHeader = dr;
									break;
								}
								default:
								{
									break;
								}
							}
						}
					}

					// Runs after the section rows are known, because the section heights come from
					// them.
					InitializePrintInfo();
				}
			}
		}

		/// <summary>
		/// 数据来源。
		/// </summary>
		[Browsable(true),DefaultValue(null),Category("数据"),Description("数据来源")]
		public DataSet DataSource
		{
			get
			{
				return _DataSource;
			}
			set
			{				
				// AllPageNumber is recomputed at once from the sizes InitializePrintInfo stored.
				// If the template is assigned later, the count still rests on the earlier sizes.
				_DataSource = value;
				
				GetAllPageNumber();
			}
		}
		
		/// <summary>
		/// Details数据来源。
		/// </summary>
		[Category("数据"),Browsable(true),Description("Details数据来源")]
		private string DetailsDataSource
		{
			get
			{
				// Reads the DetailsDataSource column of the first template row directly and trims
				// it. The sDetailsDataSource field, by contrast, is untrimmed and is set only when
				// that column exists.
				if(dtReportTemplate == null)
					return string.Empty;
				
				if(dtReportTemplate.Rows.Count == 0)
					return string.Empty;
				
				return dtReportTemplate.Rows[0]["DetailsDataSource"].ToString().Trim();
			}
		}

		/// <summary>
		/// Details数据行数。
		/// </summary>
		[Category("数据"),Browsable(true),Description("Details数据行数")]
		private int DetailsDataRowsCount
		{
			get
			{
				if (DetailsDataSource == string.Empty)
					return 0;
				
				if (DataSource == null)
					return 0;
				
				// Returns 0 when the name, the DataSet or the named table is missing.
				DataTable dt = DataSource.Tables[DetailsDataSource];
				if (dt == null)
					return 0;
				
				return dt.Rows.Count;
			}
		}
		
		/// <summary>
		/// 共页数
		/// </summary>
		[Browsable(false), DefaultValue(1), Category("打印输出"), Description("共页数")]
		public int AllPageNumber
		{
			get { return _AllPageNumber; }
			set { _AllPageNumber = value; }
		}
		
		#endregion

		#region 方法

		/// <summary>
		/// Turns the first template row into DefaultPageSettings and caches section heights plus
		/// paper and margin sizes in 96-per-inch units. Any parse error is shown in a message
		/// window, and the remaining steps are skipped.
		/// </summary>
		public void InitializePrintInfo()
		{
			try
			{
				//---- 设置打印的信息 start ----//
				if(dtReportTemplate != null && dtReportTemplate.Rows.Count > 0)
				{
					DataRow drReportTemplate = dtReportTemplate.Rows[0];
					string sPaperName = drReportTemplate["PaperName"].ToString();
					bool bLandscape = bool.Parse(drReportTemplate["Landscape"].ToString());

					// 定义一个变量，以保存页面的高度、宽度
					int iPaperSizeHeight = 0;
					int iPaperSizeWidth = 0;

					// 取得页面高度、宽度
					iPaperSizeHeight = int.Parse(drReportTemplate["PaperHeight"].ToString());
					iPaperSizeWidth = int.Parse(drReportTemplate["PaperWidth"].ToString());

					// 设置页的纸张大小
					System.Drawing.Printing.PaperSize ps = new PaperSize("Custom", iPaperSizeWidth, iPaperSizeHeight);

					// 设置打印选项在一个纸张集合中为一个特定的纸张选择一个大小
					foreach (PaperSize ps1 in this.PrinterSettings.PaperSizes)
					{
						if (ps1.PaperName == sPaperName)
							ps = ps1;
					}

					// 取得页面的边距
					int iMarginLeft = int.Parse(drReportTemplate["MarginLeft"].ToString());
					int iMarginBottom = int.Parse(drReportTemplate["MarginBottom"].ToString());
					int iMarginTop = int.Parse(drReportTemplate["MarginTop"].ToString());
					int iMarginRight = int.Parse(drReportTemplate["MarginRight"].ToString());

					// 设置页面的边距
					System.Drawing.Printing.Margins margins = new Margins();
					margins.Top = iMarginTop;
					margins.Bottom = iMarginBottom;
					margins.Left = iMarginLeft;
					margins.Right = iMarginRight;

					// 设置默认打印页对象 //
					System.Drawing.Printing.PageSettings pgs = new PageSettings(this.PrinterSettings);
					pgs.Landscape = bLandscape;
					pgs.PaperSize = ps;
					pgs.Margins = margins;

					this.DefaultPageSettings = pgs;
					
					// 保存是否可以套印 //
					this.bOverprint = bool.Parse(drReportTemplate["Overprint"].ToString());

					// 设置装订线类型
					this.iBindLineType = int.Parse(drReportTemplate["BindLine"].ToString());
				}
				//---- 设置打印的信息 end ----//

				//---- 设置节高度 start ----//
				if(drReportPageHeader != null)
				{			
					// 设置报表页眉高度 //
					this.iReportPageHeaderHeight = int.Parse(this.drReportPageHeader["EditRegionHeight"].ToString());

					// 设置页眉高度 //
					this.iPageHeaderHeight = int.Parse(this.drPageHeader["EditRegionHeight"].ToString()) - 1;

					// 设置细节高度 //
					this.iDetailsHeight = int.Parse(this.drDetails["EditRegionHeight"].ToString()) - 1;

					// 设置细节页角高度 //
					this.iDetailsPageFooterHeight = int.Parse(this.drDetailsPageFooter["EditRegionHeight"].ToString()) - 1;

					// 设置页脚高度 //
					this.iPageFooterHeight = int.Parse(this.drPageFooter["EditRegionHeight"].ToString());

					// 设置报表页脚高度 //
					this.iReportPageFooterHeight = int.Parse(this.drReportPageFooter["EditRegionHeight"].ToString()) - 1;

					// 设置组页眉高度 //
					this.iGroupPageHeaderHeight = int.Parse(this.drGroupPageHeader["EditRegionHeight"].ToString()) - 1;
				}
				//---- 设置节高度 end ----//

				//---- 计算可用纸张描述 start ----//

				// 如果页面方向是纵向的
				if(this.DefaultPageSettings.Landscape == false)
				{
					// 计算可用纸张高度
					float fPaperSizeHeight = this.DefaultPageSettings.PaperSize.Height;
					// PaperSize is in hundredths of an inch, so dividing by 100 and multiplying by
					// 96 gives 96-per-inch units. For example, a width of 827 becomes 793.92,
					// which rounds to 794.
					float fPaperPixelSizeHeight = fPaperSizeHeight / 100 * 96;
					this.iPaperSizeHeight = System.Convert.ToInt32(fPaperPixelSizeHeight);

					// 计算可用纸张宽度
					float fPaperSizeWidth = this.DefaultPageSettings.PaperSize.Width;
					float fPaperPixelSizeWidth = fPaperSizeWidth / 100 * 96;
					this.iPaperSizeWidth = System.Convert.ToInt32(fPaperPixelSizeWidth);
				}
				// 如果页面方向是横向的
				else
				{
					float fPaperSizeWidth = this.DefaultPageSettings.PaperSize.Width;
					float fPaperPixelSizeWidth = fPaperSizeWidth / 100 * 96;
					// In landscape the paper's width becomes the usable height and its height the
					// width, so later code can always treat iPaperSizeHeight as the vertical
					// extent.
					this.iPaperSizeHeight = System.Convert.ToInt32(fPaperPixelSizeWidth);

					float fPaperSizeHeight = this.DefaultPageSettings.PaperSize.Height;
					float fPaperPixelSizeHeight = fPaperSizeHeight / 100 * 96;
					this.iPaperSizeWidth = System.Convert.ToInt32(fPaperPixelSizeHeight);
				}
				//---- 计算可用纸张描述 end ----//

				//---- 设置打印边距描述 start ----//
				
				// 计算上边距
				float fMarginTopSize = this.DefaultPageSettings.Margins.Top;
				// Margins use the same conversion; a top margin of 100 hundredths becomes 96.
				float fPixelMarginTopSize = fMarginTopSize / 100 * 96;
				this.iMarginsTop = System.Convert.ToInt32(fPixelMarginTopSize);

				// 计算左边距
				float fMarginLeftSize = this.DefaultPageSettings.Margins.Left;
				float fPixelMarginLeftSize = fMarginLeftSize / 100 * 96;
				this.iMarginsLeft = System.Convert.ToInt32(fPixelMarginLeftSize);

				// 计算底边距
				float fMarginBottomSize = this.DefaultPageSettings.Margins.Bottom;
				float fPixelMarginBottomSize = fMarginBottomSize / 100 * 96;
				this.iMarginsBottom = System.Convert.ToInt32(fPixelMarginBottomSize);

				// 计算右边距
				float fMarginRightSize = this.DefaultPageSettings.Margins.Right;
				float fPixelMarginRightSize = fMarginRightSize / 100 * 96;
				this.iMarginsRight = System.Convert.ToInt32(fPixelMarginRightSize);
				
				//---- 设置打印边距描述 end ----//
			}
			catch(Exception Error)
			{
				// Errors are reported, not rethrown. Fields set before the failure keep their new
				// values and the others keep their old ones.
				MessageWindow.Show(Error.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }

		/// <summary>
		/// Resets the paging state for a new job, so the same document can be printed again.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			iPageNumber = 1;
			iHorizontalPageNumber = 0;
			bEndPage = false;
			bReportPageFooterPagination = false;
			iDetailsCurrentPrintRow = 0;
			iGroupIndex = 0;
			bCreatePrintDataSource = true;
			if (this.DefaultPageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				// For a page range, printing starts at FromPage. GetRow finds the first data row
				// of that page with the same layout simulation that GetAllPageNumber uses.
				iPageNumber = this.DefaultPageSettings.PrinterSettings.FromPage;
				iDetailsCurrentPrintRow = GetRow();
			}
			
			//---- 取得数据存储表对象 start ----//
			// 采用FOR方式是为了对小计和累计的列名进行分离
			DataRow[] drs = null;
			// Only the details page footer is scanned. Each Subtotal or ProgressiveTotal field
			// there, in a Cell or in a grid's columns, gets a column named data source plus field
			// name; Orders and Amount give OrdersAmount.
			string sDetailsPageFooter = this.drDetailsPageFooter["Name"].ToString();
			drs = dtElementList.Select("SectionName='" + sDetailsPageFooter + "'");
			foreach (DataRow dr in drs)
			{
				int iElementType = int.Parse(dr["ElementType"].ToString());
				if (iElementType == (int)ReportElementType.Gird ||
					iElementType == (int)ReportElementType.Cell)
				{
					if (iElementType == (int)ReportElementType.Gird)
					{
						// Without a GridColumnElement table a grid has no columns to scan, so it
						// is skipped.
						if (dtGridColumnElement == null)
							continue;
						
						string sGridName = dr["Name"].ToString();
						string sDataSource = dr["DataSource"].ToString();
						DataRow[] drsGridColumn = dtGridColumnElement.Select("GridName='" + sGridName + "' and SectionName='" + sDetailsPageFooter + "'");
						foreach (DataRow drGridColumn in drsGridColumn)
						{
							int iFieldElementType = int.Parse(drGridColumn["FieldElementType"].ToString());
							string sFieldName = drGridColumn["FieldName"].ToString();
							AddTotalColumn(iFieldElementType, sDataSource, sFieldName);
						}
					}
					else
					{
						int iFieldElementType = int.Parse(dr["FieldElementType"].ToString());
						string sDataSource = dr["DataSource"].ToString();
						string sFieldName = dr["FieldName"].ToString();
						AddTotalColumn(iFieldElementType, sDataSource, sFieldName);
					}
				}
			}

			// Runs after the columns are known, so each table gets one row holding 0 in every
			// column.
			InitializeSubtotal();
			InitializeProgressiveTotal();
			InitializeTotal();
			//---- 取得数据存储表对象 end ----//

			//---- 分组功能 start ----//
			if (bGroupingPrint)
			{
				// 分组打印时
				if (this.sGroupPageHeaderDataSource != string.Empty &&
					this.sGroupingConnection != string.Empty)
				{
					// When details and group header share a source, the groups are the distinct
					// key combinations found in the details. Otherwise the named group header
					// table is used as it stands.
					if(this.sDetailsDataSource == sGroupPageHeaderDataSource)
					{
						// 生成分组主表数据源
						CreateGroupingMainTable();
					}
					else
					{
						// 取得分组关联列
						GetStringNameValue(sGroupingConnection, out aGroupPageHeaderColumn, out aDetailsColumn);

						// 取得分组主表数据源
						dtGroupingMainTable = DataSource.Tables[sGroupPageHeaderDataSource];
					}
					// The group count is fixed here, and OnPrintPage prints one group after
					// another up to this count.
					iGroupingMainTableRowsCount = dtGroupingMainTable.Rows.Count;
				}
				else
				{
					// Turns grouping off for this job. The flag is set again only when a new
					// template is assigned.
					bGroupingPrint = false;
				}
			}
			else
			{
				//---- 取得Details数据行数、数据存储表对象 start ----//
				this.iDetailsDataRowsCount = this.DetailsDataRowsCount;
				this._PaintRepor.DataSource = DataSource;
				//---- 取得Details数据行数、数据存储表对象 end ----//
			}
			//---- 分组功能 end ----//

			this._PaintRepor.ReporType = PaintReporType.OnPrint;
			this._PaintRepor.Total = dtTotal;
			this._PaintRepor.Overprint = this.bOverprint;
			// The painted width ends at the right margin, measured from the paper's left edge.
			this._PaintRepor.PaintPageWidth = iPaperSizeWidth - iMarginsRight;
		}

		/// <summary>
		/// 初始化小计
		/// </summary>
		private void InitializeSubtotal()
		{
			// Does nothing until AddTotalColumn has created the table. Otherwise it replaces the
			// single row with a new one whose columns take their default of 0.
			if (dtSubtotal != null)
			{
				//---- 清除小计数据 start ----//

				// 删除小计数据
				if (dtSubtotal.Rows.Count > 0)
					dtSubtotal.Rows.RemoveAt(0);
				
				// 创建一个小计行
				DataRow drSubtotal = dtSubtotal.NewRow();
				dtSubtotal.Rows.Add(drSubtotal);

				//---- 清除小计数据 end ----//
			}
		}

		/// <summary>
		/// 初始化累计
		/// </summary>
		private void InitializeProgressiveTotal()
		{
			// Works like the subtotal reset but runs only at job start and at each new group, so
			// progressive totals keep growing across pages.
			if (dtProgressiveTotal != null)
			{
				//---- 清除累计数据 start ----//

				// 删除累计数据
				if (dtProgressiveTotal.Rows.Count > 0)
					dtProgressiveTotal.Rows.RemoveAt(0);
				
				// 创建一个累计行
				DataRow drProgressiveTotal = dtProgressiveTotal.NewRow();
				dtProgressiveTotal.Rows.Add(drProgressiveTotal);

				//---- 清除累计数据 end ----//
			}
		}

		/// <summary>
		/// 初始化合计
		/// </summary>
		private void InitializeTotal()
		{
			// Replaces the total table with a new one named Total that has one empty row and no
			// columns added here. PaintRepor.Total must then be pointed at the new table, as
			// OnBeginPrint and OnPrintPage do.
			if (dtTotal != null)
			{
				dtTotal.Dispose();
				dtTotal = null;
			}
			
			dtTotal = new DataTable("Total");
			DataRow drTotal = dtTotal.NewRow();
			dtTotal.Rows.Add(drTotal);
		}

		/// <summary>
		/// 给小计或累计添加标记列
		/// </summary>
		/// <param name="iFieldElementType"></param>
		/// <param name="sDataSource"></param>
		/// <param name="sFieldName"></param>
		private void AddTotalColumn(int iFieldElementType, string sDataSource, string sFieldName)
		{
			// Blank field names add nothing. A name already present is not added twice, so
			// repeated fields share one column.
			if (sFieldName.Trim() == string.Empty)
				return;
			
			// 如果类型是小计
			if (iFieldElementType == (int)ReportElementType.Subtotal)
			{
				if (dtSubtotal == null)
					dtSubtotal = new DataTable("Subtotal");
				
				//---- 给小计添加标记列 start ----//
				if (!dtSubtotal.Columns.Contains(sDataSource + sFieldName))
				{
					// Columns are added without a type, so DataTable stores strings, with a
					// default of 0.
					dtSubtotal.Columns.Add(sDataSource + sFieldName);
					dtSubtotal.Columns[sDataSource + sFieldName].DefaultValue = 0;
				}
				//---- 给小计添加标记列 end ----//
			}
			// 如果类型是累计
			else if(iFieldElementType == (int)ReportElementType.ProgressiveTotal)
			{
				if (dtProgressiveTotal == null)
					dtProgressiveTotal = new DataTable("ProgressiveTotal");
				
				//---- 给累计添加标记列 start ----//
				if (!dtProgressiveTotal.Columns.Contains(sDataSource + sFieldName))
				{
					dtProgressiveTotal.Columns.Add(sDataSource + sFieldName);
					dtProgressiveTotal.Columns[sDataSource + sFieldName].DefaultValue = 0;
				}
				//---- 给累计添加标记列 end ----//
			}
		}

		/// <summary>
		/// Paints one page and sets HasMorePages from the flags PaintPage leaves behind. Exceptions
		/// are shown in a message window; HasMorePages then keeps its default of false and the job
		/// ends.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			try
			{
				base.OnPrintPage(e);

				//---- 分组功能 start ----//
				if (bGroupingPrint)
				{
					// 打印数据源
					if (bCreatePrintDataSource)
					{
						// Cleared first, so a group's data set is built once, on that group's
						// first page.
						bCreatePrintDataSource = false;
						if (this.iGroupingMainTableRowsCount > 0)
						{
							// Progressive total and total restart for each group, and the painter
							// is given the new total table.
							this.InitializeProgressiveTotal();
							this.InitializeTotal();
							this._PaintRepor.Total = this.dtTotal;
							this._PaintRepor.DataSource
								= CreatePrintDataSource(this.iGroupIndex);
						}
					}
				}
				//---- 分组功能 end ----//

				// 移动单元格的Y位置
				iMoveLocationY = iMarginsTop;

				// 打印页面
				PaintPage(e.Graphics, iMarginsLeft);

				// A page ends the job or the group only when details are done, the report page
				// footer has fitted, and no columns are waiting for a horizontal page.
				if(bEndPage && bReportPageFooterPagination == false && bHorizontalPagination == false)
				{
					// Page number labels are painted last, after PaintPage has set the page number
					// and OnPrintPage has settled the horizontal count.
					PaintPageNumberElement(e.Graphics);
					if (iGroupingMainTableRowsCount > 0 &&
						bGroupingPrint && iGroupIndex < iGroupingMainTableRowsCount - 1)
					{
						// For the next group, the paint cursors restart, so the group begins on a
						// new page at its first detail row.
						bReportPageFooterPagination = false;
						bHorizontalPagination = false;
						bDetailsHorizontalPagination = true;
						iDetailsCurrentPrintRow = 0;
						
						bEndPage = false;
						this.iGroupIndex = this.iGroupIndex + 1;
						//---- 分组功能 start ----//
						bCreatePrintDataSource = true;
						//---- 分组功能 end ----//

						if (this.DefaultPageSettings.PrinterSettings.PrintRange == PrintRange.SomePages &&
							this.iPageNumber == this.DefaultPageSettings.PrinterSettings.ToPage)
						{
							// Stops when a page range is set and ToPage has been reached; FromPage
							// 2 and ToPage 3 stop after page 3.
							e.HasMorePages = false;
						}
						else
						{
							iPageNumber = iPageNumber + 1;
							e.HasMorePages = true;
						}
					}
					else
					{
						bHorizontalPagination = false;
						e.HasMorePages = false;
					}
				}
				else
				{
					// On an ordinary next page the number moves on. Once a horizontal count has
					// started, it is reset to 1 and never returns to 0 in this job.
					if(bHorizontalPagination == false)
					{
						PaintPageNumberElement(e.Graphics);
						
						if(iHorizontalPageNumber != 0)
							iHorizontalPageNumber = 1;

						if (this.DefaultPageSettings.PrinterSettings.PrintRange == PrintRange.SomePages &&
							this.iPageNumber == this.DefaultPageSettings.PrinterSettings.ToPage)
						{
							e.HasMorePages = false;
							return;
						}
						else
						{
							iPageNumber = iPageNumber + 1;
						}
					}
					else
					{
						// For a horizontal continuation the page number stays the same. The first
						// part prints 1 and each later part prints one more; the part that
						// finishes the split prints the last count before numbering moves on.
						if(iHorizontalPageNumber == 0)
							iHorizontalPageNumber = 1;
						
						PaintPageNumberElement(e.Graphics);
						iHorizontalPageNumber = iHorizontalPageNumber + 1;
					}
					
					// Cleared so that the next page decides afresh whether it needs a horizontal
					// continuation.
					bHorizontalPagination = false;
					e.HasMorePages = true;
				}
			}
			catch(Exception Error)
			{
				MessageWindow.Show(Error.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 打印页面方法。
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		/// <param name="iMoveLocationX">移动X位置</param>
		private void PaintPage(System.Drawing.Graphics G, int iMoveLocationX)
		{
			// 将细节加宽标记置初值
			bDetailsWidthDeficit = false;
			
			// PaintRepor reads the page number while painting this page's elements.
			this._PaintRepor.PageNumber = this.iPageNumber;

			// 打印装订线
			if(iBindLineType == (int)BindLineType.Longitudina)
				PaintBindLine(G, iBindLineType, iMoveLocationY, iPaperSizeWidth);
			else if(iBindLineType == (int)BindLineType.transverse)
				PaintBindLine(G, iBindLineType, iMoveLocationX, iPaperSizeHeight);
			
			// 打印报表页眉
			if(iPageNumber == 1 && iReportPageHeaderHeight > 0)
			{
				// The report page header is painted only when the page number is 1, so it is
				// skipped when a page range starts later.
				string sReportPageHeaderName = drReportPageHeader["Name"].ToString();
				DataRow[] drHeaderElements = dtElementList.Select("SectionName='" + sReportPageHeaderName + "'");
				foreach(DataRow drElement in drHeaderElements)
				{
					object oReportPageHeader = _TemplateStructure.GetNewElement(drElement, sReportPageHeaderName, iMoveLocationX, iMoveLocationY, dtGridColumnElement);
					this._PaintRepor.SequenceNumber = 0;
					this._PaintRepor.SectionType = SectionType.ReportPageHeader;
					this._PaintRepor.PaintElement(G, oReportPageHeader);
				}

				iMoveLocationY = iMoveLocationY + iReportPageHeaderHeight;
			}

			// 如果超出细节页角宽度或页脚高度，就将当前页值标计为结束
			if (!this.bEndPage || bDetailsHorizontalPagination)
			{
				// There must be room for a page header and one detail row above the details page
				// footer and page footer. Otherwise the page is ended and the method returns
				// before any footer is painted. Paper 1123, bottom margin 96 and footers of 40 and
				// 60 give a limit of 927.
				if (iMoveLocationY + iDetailsHeight + iPageHeaderHeight >
					iPaperSizeHeight - iMarginsBottom - iDetailsPageFooterHeight - iPageFooterHeight)
				{
					this.bEndPage = true;
					this.bHorizontalPagination = false;
					this.bReportPageFooterPagination = false;
					return;
				}
			
				// 打印细节、页眉
				if (bLinkPrint)
				{
					// Linked printing stacks header-plus-details blocks on the same page until
					// PaintDetails reports that no further block fits or the data has ended.
					while (true)
					{
						// 如果打印细节完成，就退出循环
						this.bHorizontalPagination = false;
						if (PaintDetails(G, iMoveLocationX) == false)
							break;
					}
				}
				else
				{
					PaintDetails(G, iMoveLocationX);
				}
			}

			// 打印页脚
			if (iReportPageFooterHeight > 0 && bEndPage == true)
			{
				// If the report page footer does not fit above the page footer, it is deferred.
				// OnPrintPage then asks for another page, where details are skipped because
				// bEndPage stays set.
				if (iMoveLocationY + iReportPageFooterHeight >
					iPaperSizeHeight - iMarginsBottom - iPageFooterHeight)
				{
					// 将正在打印的报表页脚分页标记设为真
					this.bReportPageFooterPagination = true;
				}
				else
				{
					// 打印报表页脚
					string sReportPageFooterName = this.drReportPageFooter["Name"].ToString();
					DataRow[] drFooterElements = dtElementList.Select("SectionName='" + sReportPageFooterName + "'");
					foreach(DataRow drElement in drFooterElements)
					{
						object oPageFooter = _TemplateStructure.GetNewElement(drElement, sReportPageFooterName, iMoveLocationX, iMoveLocationY, dtGridColumnElement);
						this._PaintRepor.SectionType = SectionType.ReportPageFooter;
						this._PaintRepor.SequenceNumber = 0;
						this._PaintRepor.PaintElement(G, oPageFooter);
					}

					// 将正在打印的报表页脚分页标记设为假
					this.bReportPageFooterPagination = false;
				}
			}

			// 打印页脚
			if (iPageFooterHeight > 0)
			{
				// The page footer is pinned to the bottom wherever the content ended. With paper
				// height 1123, footer 60 and bottom margin 96, it starts at 967.
				iMoveLocationY = iPaperSizeHeight - iPageFooterHeight - iMarginsBottom;
				string sPageFooterName = this.drPageFooter["Name"].ToString();
				DataRow[] drFooterElements = dtElementList.Select("SectionName='" + sPageFooterName + "'");
				foreach(DataRow drElement in drFooterElements)
				{
					// Goes through the local GetNewElement, so page number labels and the
					// RegistrationCompanyName label are held back instead of being painted here.
					object oPageFooter = GetNewElement(drElement, sPageFooterName, iMoveLocationX, iMoveLocationY);
					if (oPageFooter != null)
					{
						this._PaintRepor.SectionType = SectionType.PageFooter;
						this._PaintRepor.SequenceNumber = 0;
						this._PaintRepor.PaintElement(G, oPageFooter);
					}
				}
			}

			// 打印试用版的加密信息
			PaintProbationInfo(G);
		}
		
		/// <summary>
		/// 打印页眉方法。
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		/// <param name="iMoveLocationX">移动X位置</param>
		private void PaintPageHeader(System.Drawing.Graphics G, int iMoveLocationX)
		{
			// 如果页眉高度大于0，就打印页眉
			if (iPageHeaderHeight > 0)
			{
				// Painted at the current Y, so with linked printing it repeats above every details
				// block.
				string sPageHeaderName = drPageHeader["Name"].ToString();
				DataRow[] drHeaderElements = dtElementList.Select("SectionName='" + sPageHeaderName + "'");
				foreach(DataRow drElement in drHeaderElements)
				{
					object oPageHeader = GetNewElement(drElement, sPageHeaderName, iMoveLocationX, iMoveLocationY);
					if (oPageHeader != null)
					{
						// 如果元素为背景建造者(LabelElement)，就取得用户系统中的当前日期
						try
						{
							// The cast throws for elements that are not labels, and the empty
							// catch lets them through unchanged. A label whose text equals the
							// fixed caption gets a colon and the current short date appended.
							if (((LabelElement)oPageHeader).Text == "打印日期")
								((LabelElement)oPageHeader).Text = "打印日期:" + DateTime.Now.ToShortDateString();
						}
						catch
						{}
						
						this._PaintRepor.SequenceNumber = 0;
						this._PaintRepor.SectionType = SectionType.PageHeader;
						// PaintCol is each element's column cursor: it is read from the element's
						// ElementList row, advanced by PaintElement and saved back, so the next
						// horizontal page resumes where this one stopped.
						this._PaintRepor.PaintCol = int.Parse(drElement["PaintCol"].ToString());
						// Any result other than Adapt means the element did not fit across, which
						// requests a horizontal page.
						if (this._PaintRepor.PaintElement(G, oPageHeader) != PageSizeAdapt.Adapt)
							bHorizontalPagination = true;
						drElement["PaintCol"] = this._PaintRepor.PaintCol;
					}
				}

				// 移进新行
				iMoveLocationY = iMoveLocationY + iPageHeaderHeight;
			}
		}

		/// <summary>
		/// 打印组页眉方法。
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		/// <param name="iMoveLocationX">移动X位置</param>
		private void PaintGroupPageHeader(System.Drawing.Graphics G, int iMoveLocationX)
		{
			// 如果组页眉高度大于0，就打印组页眉
			if (iGroupPageHeaderHeight > 0)
			{
				// Works like the page header but for the group header section; PaintDetails paints
				// it after the page header when grouping.
				string sGroupPageHeaderName = drGroupPageHeader["Name"].ToString();
				DataRow[] drHeaderElements = dtElementList.Select("SectionName='" + sGroupPageHeaderName + "'");
				foreach(DataRow drElement in drHeaderElements)
				{
					object oPageHeader = GetNewElement(drElement, sGroupPageHeaderName, iMoveLocationX, iMoveLocationY);
					if (oPageHeader != null)
					{
						this._PaintRepor.SequenceNumber = 0;
						this._PaintRepor.SectionType = SectionType.PageHeader;
						this._PaintRepor.PaintCol = int.Parse(drElement["PaintCol"].ToString());
						if (this._PaintRepor.PaintElement(G, oPageHeader) != PageSizeAdapt.Adapt)
							bHorizontalPagination = true;
						drElement["PaintCol"] = this._PaintRepor.PaintCol;
					}
				}

				// 移进新行
				iMoveLocationY = iMoveLocationY + iGroupPageHeaderHeight;
			}
		}
		
		/// <summary>
		/// 打印组页脚方法。
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		/// <param name="iMoveLocationX">移动X位置</param>
		private void PaintGroupPageFooter(System.Drawing.Graphics G, int iMoveLocationX)
		{
			// 如果组页眉高度大于0，就打印组页脚
			if (iGroupPageHeaderHeight > 0)
			{
				// Uses the group header height both to decide whether to paint and to advance Y.
				// It paints with the PageHeader section type, like the group header.
				string sGroupPageFooterName = drGroupPageFooter["Name"].ToString();
				DataRow[] drHeaderElements = dtElementList.Select("SectionName='" + sGroupPageFooterName + "'");
				foreach(DataRow drElement in drHeaderElements)
				{
					object oPageHeader = GetNewElement(drElement, sGroupPageFooterName, iMoveLocationX, iMoveLocationY);
					if (oPageHeader != null)
					{
						this._PaintRepor.SequenceNumber = 0;
						this._PaintRepor.SectionType = SectionType.PageHeader;
						this._PaintRepor.PaintCol = int.Parse(drElement["PaintCol"].ToString());
						if (this._PaintRepor.PaintElement(G, oPageHeader) != PageSizeAdapt.Adapt)
							bHorizontalPagination = true;
						drElement["PaintCol"] = this._PaintRepor.PaintCol;
					}
				}

				// 移进新行
				iMoveLocationY = iMoveLocationY + iGroupPageHeaderHeight;
			}
		}
		
		/// <summary>
		/// 打印消息内容方法。
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		/// <param name="iMoveLocationX">移动X位置</param>
		/// <returns>布尔类型。真--继续循环打印细节；假--终止打印细节</returns>
		private bool PaintDetails(System.Drawing.Graphics G, int iMoveLocationX)
		{
			// 如果不是连续次打印，就不能打印页眉
			PaintPageHeader(G, iMoveLocationX);
			
			// 加打分组
			if (bGroupingPrint)
				PaintGroupPageHeader(G, iMoveLocationX);

			// 本次已打印的细节行数
			int iPrintedRows = 0;

			// Rows are drawn when the section has height and either there is data or the mode is
			// not Gross. Other modes draw rows even past the data; FixedRows with no data still
			// draws iDetailsFixedRows rows.
			if(iDetailsHeight > 0 && (eDetailsFillType != PrintDetailsFillType.Gross || iDetailsDataRowsCount > 0))
			{
				DataRow[] drDetailsElements;
				string sDetailsName = drDetails["Name"].ToString();
				drDetailsElements = dtElementList.Select("SectionName='" + sDetailsName + "'");
				// Sized once per document from the first details element count, then reused on
				// later pages and jobs.
				if (iArrDetailsPaintCol == null)
					iArrDetailsPaintCol = new int[drDetailsElements.Length];

				// 表格每列的标记高
				Hashtable htGridColumnsHeight = null;
				
				// Each pass paints one detail row. The loop ends when the next row would cross the
				// footers, a FixedRows block is full, or in Gross mode after the last data row.
				while (true)
				{
					// 标记为分页时打印表格列是否可以合并打印（这样可以优化）
					_PaintRepor.GridColumnsMerging = true;

					// 如果超出细节页角宽度或页脚高度，就将当前页值标计为结束
					if (iMoveLocationY + iDetailsHeight >
						iPaperSizeHeight - iMarginsBottom - iDetailsPageFooterHeight - iPageFooterHeight)
						break;
					
					// 如果超出细节页角宽度或页脚高度，就标计为分页时打印表格列不可合并操作
					if (iMoveLocationY + iDetailsHeight * 2 >
						iPaperSizeHeight - iMarginsBottom - iDetailsPageFooterHeight - iPageFooterHeight)
						_PaintRepor.GridColumnsMerging = false;
				
					// 如果当前输出打印模式为约定行数模式，就判断约定行数，超出约定行就结束输出循环
					if (eDetailsFillType == PrintDetailsFillType.FixedRows && iPrintedRows == iDetailsFixedRows)
						break;

					// 打印细节内容
					int iLoop = 0;
					// Each element of the row is built at the current Y and painted with
					// SequenceNumber set to the data row index.
					foreach(DataRow DetailsElement in drDetailsElements)
					{
						object oReportDetails = _TemplateStructure.GetNewElement(DetailsElement, sDetailsName, iMoveLocationX, iMoveLocationY, dtGridColumnElement);
                        // The first grid element met gets a table of per-column heights starting
                        // at 0. The table is shared by every row painted in this call.
                        if (oReportDetails.GetType() == typeof(GirdElement) && htGridColumnsHeight == null)
                        {
                            GirdElement ge = (GirdElement)oReportDetails;
                            htGridColumnsHeight = new Hashtable();
                            foreach (GirdColumnElement gce in ge.Columns)
                            {
                                htGridColumnsHeight.Add(gce.Name, 0);
                            }
                        }
						
						// 表格每列的标记高
						_PaintRepor.GridColumnsHeight = htGridColumnsHeight;

						this._PaintRepor.SequenceNumber = iDetailsCurrentPrintRow;
						this._PaintRepor.Subtotal = dtSubtotal;
						this._PaintRepor.ProgressiveTotal = dtProgressiveTotal;
						this._PaintRepor.SectionType = SectionType.Details;
						this._PaintRepor.PaintCol = int.Parse(DetailsElement["PaintCol"].ToString());
						this._PaintRepor.DetailsFixedRows = iDetailsFixedRows;
						this._PaintRepor.DetailsFillType = eDetailsFillType;
						// One cut element marks the whole set of rows for a horizontal repeat,
						// which is handled after the loop.
						if (this._PaintRepor.PaintElement(G, oReportDetails) != PageSizeAdapt.Adapt)
							bDetailsWidthDeficit = true;
						// iLoop indexes elements in Select order, which matches the write-back
						// after the loop.
						iArrDetailsPaintCol[iLoop] = this._PaintRepor.PaintCol;
						++iLoop;
					}

					// 移进新行
					iMoveLocationY = iMoveLocationY + iDetailsHeight;

                    // 如果当前打印行为数据源的最后一行，则退出打印细节循环
                    if (iDetailsCurrentPrintRow >= iDetailsDataRowsCount - 1)
                    {
						// Reached the last row, for example index 4 of 5 rows. With zero rows the
						// test holds at once, because the count minus 1 is -1.
						this.bEndPage = true;
						
						// Gross stops here. FixedRows and other fill types keep drawing rows past
						// the data until the block or the page is full.
						if (eDetailsFillType == PrintDetailsFillType.Gross)
							break;
					}

					// 增加细节打印模式为约定行时的行数变量
					iPrintedRows = iPrintedRows + 1;

					// 增加当前打印的细节行
					iDetailsCurrentPrintRow = iDetailsCurrentPrintRow + 1;
				}
				
				// The cursors are written back only after all rows, so every row on this page
				// starts from the same column cursor.
				for (int i = 0; i < iArrDetailsPaintCol.Length; ++i)
				{
					drDetailsElements[i]["PaintCol"] = iArrDetailsPaintCol[i];
				}
			}
			// 如果细节高度大于0，就将当前页值标计为是结束
			else
			{
				// 如果没有细节行，就能踢出循环
				this.bEndPage = true;
			}

			// 将细节加宽标记置初值
			if (bDetailsWidthDeficit)
			{
				// When rows were cut, the row cursor is rewound by the rows drawn, so the next
				// page redraws them for the remaining columns. Rows 20 to 39 leave the cursor at
				// 40, which is rewound to 20.
				bHorizontalPagination = true;
				bDetailsHorizontalPagination = true;
				bDetailsWidthDeficit = false;

				iDetailsCurrentPrintRow = iDetailsCurrentPrintRow - iPrintedRows;
			}
			else
			{
				bDetailsHorizontalPagination = false;
			}
			
			// 打印细节页脚
			if((iDetailsPageFooterHeight > 0 || eDetailsFillType == PrintDetailsFillType.FixedRows) && !this.bReportPageFooterPagination)
			{
				// The details page footer follows the last row drawn. The subtotal is cleared
				// after it, so the next block's subtotal starts from 0.
				string sDetailsPageFooterName = this.drDetailsPageFooter["Name"].ToString();
				DataRow[] drDetailsPageFooterElements = dtElementList.Select("SectionName='" + sDetailsPageFooterName + "'");
				foreach(DataRow DetailsPageFooterElement in drDetailsPageFooterElements)
				{
					object oReportDetailsFooter = _TemplateStructure.GetNewElement(DetailsPageFooterElement, sDetailsPageFooterName, iMoveLocationX, iMoveLocationY, dtGridColumnElement);
					this._PaintRepor.SequenceNumber = 0;
					this._PaintRepor.Subtotal = dtSubtotal;
					this._PaintRepor.ProgressiveTotal = dtProgressiveTotal;
					this._PaintRepor.SectionType = SectionType.DetailsPageFooter;
					this._PaintRepor.EndPage = bEndPage;
					this._PaintRepor.PaintCol = int.Parse(DetailsPageFooterElement["PaintCol"].ToString());
					if (this._PaintRepor.PaintElement(G, oReportDetailsFooter) != PageSizeAdapt.Adapt)
						bHorizontalPagination = true;
					DetailsPageFooterElement["PaintCol"] = this._PaintRepor.PaintCol;
				}

				// 移进新行
				iMoveLocationY = iMoveLocationY + iDetailsPageFooterHeight;

				// 清除小计数据
				InitializeSubtotal();
			}
			
			// 打印组页脚
			if (bGroupingPrint && bEndPage)
			{
				// The group footer comes after the group's last row.
				PaintGroupPageFooter(G, iMoveLocationX);
			}

			// When there is no room for another page header plus one row, linked printing stops on
			// this page.
			if (iMoveLocationY + iDetailsHeight + iPageHeaderHeight >
				iPaperSizeHeight - iMarginsBottom - iDetailsPageFooterHeight - iPageFooterHeight)
				return false;

			// 加上全部打印一页约定行数的所有行的高度后超出布线区域时，返回否
			if (eDetailsFillType == PrintDetailsFillType.FixedRows &&
				iMoveLocationY + iDetailsHeight * iDetailsFixedRows + iPageHeaderHeight >
				iPaperSizeHeight - iMarginsBottom - iDetailsPageFooterHeight - iPageFooterHeight)
				return false;
			
			// 是换页就停止流入
			if (bEndPage && bDetailsHorizontalPagination == false)
				return false;
			
			// True lets linked printing start another block on the same page.
			return true;
		}
		#endregion

		#region
		/// <summary>
		/// 获取新控件类，并判变是否为特殊值
		/// </summary>
		/// <param name="drElement"></param>
		/// <param name="sSectionName"></param>
		/// <param name="iMoveLocationX"></param>
		/// <param name="iMoveLocationY"></param>
		/// <returns></returns>
		private object GetNewElement(DataRow drElement, string sSectionName, int iMoveLocationX, int iMoveLocationY)
		{
			// Used by the page header, group header, group footer and page footer. Other sections
			// call TemplateStructure directly and skip these checks.
			object oNewElement = _TemplateStructure.GetNewElement(drElement, sSectionName, iMoveLocationX, iMoveLocationY, dtGridColumnElement);
			if (oNewElement.GetType() == typeof(LabelElement))
			{
				//---- 取得打印页码信息 start ----//
				
				LabelElement le = (LabelElement)oNewElement;
				// Page number labels are stored for PaintPageNumberElement instead of being
				// painted now, so they get the horizontal count that OnPrintPage settles after the
				// page is laid out.
				if (le.Type == LabelElementType.PageNumber ||
					le.Type == LabelElementType.AllPageNumber)
				{
					arrPageNumberElement.Add(le);
					return null;
				}
				
				//---- 取得打印页码信息 end ----//

				//---- 取得是否为试用版，如果是与特征串相比较，不相同则要显示试用版字样 start ----//
				if(le.Name == "RegistrationCompanyName")
				{
					// Shows the stored sEncryptionCo text and records the label's location.
					// Returning null keeps the label from being painted here.
					le.Text = sEncryptionCo;
					pEncryptionLocation = le.Location;
					return null;
				}
				//---- 取得是否为试用版，如果是与特征串相比较，不相同则要显示试用版字样 end ----//
			}
			return oNewElement;
		}

		/// <summary>
		/// 打印输出带有分页信息的对象
		/// </summary>
		/// <param name="G">The System.Drawing.Graphics.</param>
		private void PaintPageNumberElement(System.Drawing.Graphics G)
		{
            // Paints every held label with the current horizontal count and the PageHeader section
            // type, then empties the list for the next page.
            foreach (object o in arrPageNumberElement)
			{
				this._PaintRepor.HorizontalPageNumber = iHorizontalPageNumber;
				this._PaintRepor.SequenceNumber = 0;
				this._PaintRepor.SectionType = SectionType.PageHeader;
				this._PaintRepor.PaintElement(G, o);
			}
			arrPageNumberElement.Clear();
		}
		
		/// <summary>
		/// 打印装订线
		/// </summary>
		/// <param name="gGraphics">Graphics对象</param>
		/// <param name="iBindLineType">装订线类型</param>
		/// <param name="iPageMarginsTopOrLeft">离左边界或上边界的距离</param>
		/// <param name="iPageWidthOrHeight">横向装订线打印纸的宽度</param>
		private void PaintBindLine(Graphics gGraphics, int iBindLineType, int iPageMarginsTopOrLeft, int iPageWidthOrHeight)
		{
            // The line sits 20 units before the given margin, above the top margin or to the left
            // of the left margin.
            iPageMarginsTopOrLeft -= 20;
			float[] fDashValues = { 12, 8, 4, 6 };
			Point pStart;
			Point pEnd;
			// Longitudina draws a horizontal line across the full width; the other type draws a
			// vertical line down the full height.
			if (iBindLineType == (int)BindLineType.Longitudina)
			{
				pStart = new Point(0, iPageMarginsTopOrLeft);
				pEnd = new Point(iPageWidthOrHeight, iPageMarginsTopOrLeft);
			}
			else
			{
				pStart = new Point(iPageMarginsTopOrLeft, 0);
				pEnd = new Point(iPageMarginsTopOrLeft, iPageWidthOrHeight);
			}
			LineElement leBindLine = new LineElement(pStart, pEnd);
			leBindLine.Type = LineElement.LineType.Line;
			leBindLine.LineStyle = BaseElement.BorderLineStyle.Dash;
			leBindLine.LineColor = Color.Silver;
			leBindLine.DashValues = fDashValues;
			this._PaintRepor.PaintElement(gGraphics, leBindLine);
		}
		
		/// <summary>
		/// 打印试用版信息
		/// </summary>
		/// <param name="gGraphics">Graphics对象</param>
		private void PaintProbationInfo(Graphics gGraphics)
		{
			// Only when sEncryptionCo equals the fixed text does a red label repeat diagonally
			// across the page.
			if(sEncryptionCo != "试用版")
				return;
			
			int iHeight = 0;
			int iWidth = 0;
			while (true)
			{
				LabelElement le = new LabelElement(new Point(iWidth, iHeight), new Size(50, 30));
                le.Text = "试用版";
				le.TextColor = Color.Red;
				le.LeftLineStyle = BaseElement.BorderLineStyle.None;
				le.TopLineStyle = BaseElement.BorderLineStyle.None;
				le.RightLineStyle = BaseElement.BorderLineStyle.None;
				le.BottonLineStyle = BaseElement.BorderLineStyle.None;
				this._PaintRepor.PaintElement(gGraphics, le);
				
				// Each label steps 50 down and 40 right. With a height of 1123, labels sit at Y 0
				// to 1100, 23 in all.
				iHeight = iHeight + 50;
				iWidth = iWidth + 40;
				if (iPaperSizeHeight < iHeight)
					break;
			}
		}
		
		#endregion

		#region 分组功能

		/// <summary>
		/// 创建打印数据源
		/// </summary>
		private DataSet CreatePrintDataSource(int iRow)
		{
			// Builds the DataSet for group iRow from a one-row copy of its group row, the detail
			// rows that match it, and copies of every other table. Returns null when DataSource is
			// null.
			if (DataSource != null)
			{
				DataSet ds = new DataSet();
				DataRow dr = dtGroupingMainTable.Rows[iRow];
				
				//---- 创建打印数据表 start ----//
				DataTable dtGropPageHeader = dtGroupingMainTable.Clone();
				DataRow drGropPageHeader = dtGropPageHeader.NewRow();
				drGropPageHeader.ItemArray = dr.ItemArray;
				dtGropPageHeader.Rows.Add(drGropPageHeader);

				string sFilter = string.Empty;
				for (int i= 0; i < aGroupPageHeaderColumn.Count; ++i)
				{
					if (sFilter != string.Empty)
						sFilter = sFilter + " and ";
					// Each key pair adds detailsColumn='value', joined by and, with quotes
					// doubled; key A'B on column Dept gives Dept='A''B'.
					sFilter = sFilter + aDetailsColumn[i] + "='" + dr[aGroupPageHeaderColumn[i].ToString()].ToString().Replace("'", "''") + "'";
				}
				
				DataTable dtDetails = DataSource.Tables[sDetailsDataSource];
				DataRow[] drsDetails = dtDetails.Select(sFilter);
				// Clone keeps the details table name, so the group's rows are found under the same
				// name as the full table.
				DataTable dtDetailsData = dtDetails.Clone();
				for (int i= 0; i < drsDetails.Length; ++i)
				{
					DataRow drDetailsData = dtDetailsData.NewRow();
					drDetailsData.ItemArray = drsDetails[i].ItemArray;
					dtDetailsData.Rows.Add(drDetailsData);
				}
				
				// 加入除细节以外的其它数据表
				foreach (DataTable tbData in DataSource.Tables)
				{
					// The full details and group header tables are left out, because the filtered
					// copies take their place.
					if (tbData.TableName != sGroupPageHeaderDataSource &&
						tbData.TableName != sDetailsDataSource)
						ds.Tables.Add(tbData.Copy());
				}

				ds.Tables.Add(dtGropPageHeader);
				ds.Tables.Add(dtDetailsData);
				//---- 创建打印数据表 end ----//

				this.iDetailsDataRowsCount = dtDetailsData.Rows.Count;
				// iDetailsDataRowsCount now holds this group's row count, which PaintDetails uses
				// to find the last row.
				return ds;
			}
			return null;
		}

		/// <summary>
		/// 生成分组主表数据源
		/// </summary>
		private void CreateGroupingMainTable()
		{
			// Builds the group table from the details rows, with one string column per group
			// header key and one row per distinct key combination in order of first appearance.
			// Dept values A, B, A give rows A and B.
			GetStringNameValue(sGroupingConnection, out aGroupPageHeaderColumn, out aDetailsColumn);
			dtGroupingMainTable = new DataTable("Group_" + sGroupPageHeaderDataSource);
			IEnumerator enumerator = aGroupPageHeaderColumn.GetEnumerator();
			while (enumerator.MoveNext())
			{
				string sItem = enumerator.Current.ToString();
				dtGroupingMainTable.Columns.Add(sItem);
			}

			DataTable dtDetails = DataSource.Tables[sDetailsDataSource];
			// A missing details table leaves the group table empty, so no group is printed.
			if (dtDetails == null)
				return;
			
			foreach (DataRow dr in dtDetails.Rows)
			{
				string sFilter = string.Empty;
				enumerator.Reset();
				while (enumerator.MoveNext())
				{
					string sItem = enumerator.Current.ToString();
					if (sFilter != string.Empty)
						sFilter = sFilter + " and ";
					sFilter = sFilter + sItem + "='" + dr[sItem].ToString().Replace("'", "''") + "'";
				}
				// Select with the key filter checks whether this combination is already present.
				if (dtGroupingMainTable.Select(sFilter).Length == 0)
				{
					enumerator.Reset();
					DataRow drMain = dtGroupingMainTable.NewRow();
					while (enumerator.MoveNext())
					{
						string sItem = enumerator.Current.ToString();
						drMain[sItem] = dr[sItem];
					}
					dtGroupingMainTable.Rows.Add(drMain);
				}
			}
		}

		/// <summary>
		/// 字符串分离
		/// </summary>
		/// <param name="sStr"></param>
		/// <param name="aGroupPageHeaderCol"></param>
		/// <param name="aDetailsCol"></param>
		private void GetStringNameValue(string sStr, out ArrayList aGroupPageHeaderCol, out ArrayList aDetailsCol)
		{
			// Parses pairs separated by semicolons, each written left=right, with an optional
			// table prefix before one dot. Main.Dept=Details.DeptNo;Year=Year gives Dept, Year and
			// DeptNo, Year. Pieces without exactly one equals sign are skipped, and empty input
			// gives two empty lists.
			aGroupPageHeaderCol = new ArrayList();
			aDetailsCol = new ArrayList();

			if (sStr.Trim() == "")
				return;
			
			string[] sStrs = sStr.Split(';');
			foreach (string s in sStrs)
			{
				string[] sPair = s.Split('=');
				if (sPair.Length == 2)
				{
					string[] sHeaderNames = sPair[0].Split('.');
					if (sHeaderNames.Length == 1)
						aGroupPageHeaderCol.Add(sHeaderNames[0]);
					else if (sHeaderNames.Length == 2)
						aGroupPageHeaderCol.Add(sHeaderNames[1]);

					string[] sDetailsNames = sPair[1].Split('.');
					if (sDetailsNames.Length == 1)
						aDetailsCol.Add(sDetailsNames[0]);
					else if (sDetailsNames.Length == 2)
						aDetailsCol.Add(sDetailsNames[1]);
				}
			}
		}
		#endregion

		#region 取得总页记录数
		/// <summary>
		/// 取得总页记录数
		/// </summary>
		public void GetAllPageNumber()
		{
			// 移动单元格的Y位置
			int iMoveLocationY = iMarginsTop;
			
			// Simulates the vertical layout row by row with the cached heights and counts the page
			// breaks.
			AllPageNumber = 0;
			
			DataTable dtData = DataSource == null ? null : DataSource.Tables[DetailsDataSource];
			if(dtData == null)
			{
				// A missing details table counts as one page.
				AllPageNumber = 1;
				return;
			}
			
			int iData = dtData.Rows.Count;
			
			bool bPrintZone = true;
			bool bPaging = false;
			for (int i = 0; i < iData; i++)
			{
				bPaging = false;
				if (bPrintZone)
				{
					// Each new page reserves its page header, group header, details page footer
					// and page footer up front; only the first page also reserves the report page
					// header.
					if (AllPageNumber == 0)
						iMoveLocationY = iMoveLocationY + iReportPageHeaderHeight;

					iMoveLocationY = iMoveLocationY + this.iPageHeaderHeight;
					iMoveLocationY = iMoveLocationY + iGroupPageHeaderHeight;
					iMoveLocationY = iMoveLocationY + this.iDetailsPageFooterHeight;
					iMoveLocationY = iMoveLocationY + this.iPageFooterHeight;
				}
				bPrintZone = false;

				// 移进新行
				iMoveLocationY = iMoveLocationY + this.iDetailsHeight;

				// FixedRows breaks after every iDetailsFixedRows rows; 25 rows at 10 per page
				// break after rows 10 and 20.
				if (eDetailsFillType == PrintDetailsFillType.FixedRows &&
					(i + 1) % iDetailsFixedRows == 0)
				{
					bPaging = true;
					iMoveLocationY = iMarginsTop;
					bPrintZone = true;

					// 加页数
					AllPageNumber = AllPageNumber + 1;
				}
				if (bPaging == false && (iMoveLocationY > this.iPaperSizeHeight - iMarginsBottom))
				{
					// On overflow the row is counted again on a new page, because --i cancels the
					// loop's increment.
					--i;
					iMoveLocationY = iMarginsTop;
					bPrintZone = true;

					// 加页数
					AllPageNumber = AllPageNumber + 1;
				}
			}
			// 加当前页
			if (eDetailsFillType == PrintDetailsFillType.FixedRows)
			{
				// The last partial page is added: 25 rows at 10 per page give 2 plus 1, so 3,
				// while 20 rows give exactly 2. Gross mode always adds the page in progress.
				if (iData % iDetailsFixedRows != 0)
				{
					AllPageNumber = AllPageNumber + 1;
				}
			}
			else
			{
				AllPageNumber = AllPageNumber + 1;
			}

			// PaintRepor receives the count for AllPageNumber labels.
			_PaintRepor.AllPageNumber = AllPageNumber;
		}
		#endregion

		#region 取得开始打印记录数

		/// <summary>
		/// 取得开始打印记录数
		/// </summary>
		public int GetRow()
		{
			// 移动单元格的Y位置
			int iMoveLocationY = iMarginsTop;
			
			// Repeats the GetAllPageNumber simulation but stops at the first row that starts page
			// FromPage; FixedRows of 10 with FromPage 3 gives row 20.
			int iPageNumber = 0;
			
			DataTable dtData = DataSource == null ? null : DataSource.Tables[DetailsDataSource];
			if(dtData == null)
				return 0;
			int iData = dtData.Rows.Count;
			
			bool bPrintZone = true;
			bool bPaging = false;
			for (int i = 0; i < iData; i++)
			{
				// Checked at the top of each pass, so a row pushed onto a new page by overflow is
				// returned as that page's first row.
				if (iPageNumber == this.DefaultPageSettings.PrinterSettings.FromPage - 1)
					return i;
	
				bPaging = false;
				if (bPrintZone)
				{
					if (iPageNumber == 0)
						iMoveLocationY = iMoveLocationY + iReportPageHeaderHeight;

					iMoveLocationY = iMoveLocationY + this.iPageHeaderHeight;
					iMoveLocationY = iMoveLocationY + this.iGroupPageHeaderHeight;
					iMoveLocationY = iMoveLocationY + this.iDetailsPageFooterHeight;
					iMoveLocationY = iMoveLocationY + this.iPageFooterHeight;
				}
				bPrintZone = false;

				// 移进新行
				iMoveLocationY = iMoveLocationY + this.iDetailsHeight;

				if (this.eDetailsFillType == PrintDetailsFillType.FixedRows &&
					(i + 1) % this.iDetailsFixedRows == 0)
				{
					bPaging = true;
					iMoveLocationY = iMarginsTop;
					bPrintZone = true;

					// 加页数
					iPageNumber = iPageNumber + 1;
				}
				if (bPaging == false && (iMoveLocationY > this.iPaperSizeHeight - iMarginsBottom))
				{
					--i;
					iMoveLocationY = iMarginsTop;
					bPrintZone = true;

					// 加页数
					iPageNumber = iPageNumber + 1;
				}
			}
			
			// If the data ends before page FromPage, printing starts from row 0.
			return 0;
		}
		#endregion
	}
}
