/*
 * Draws one report element per call onto a Graphics: grids print a single data row, labels print
 * text and borders, and lines print a stroke. Before each call the caller sets the paging state:
 * page numbers, section, current row, the sum tables and EndPage. The class writes back PaintCol,
 * GridColumnsHeight and the sums. A grid that outgrows PaintPageWidth returns Deficit so the
 * caller prints the same row again on the next horizontal page.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.Enums;
using ZENLEREX.Win.Reporting.Basics.Section;

namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>
	/// 描述 报表元素的打印输出。
	/// </summary>
	public class PaintRepor
	{
		#region PaintRepor成员
		private DataSet _DataSource = null;
		private PaintReporType _ReporType = PaintReporType.OnPrint;
		private DataTable _Total = null;
		private bool _Overprint = false;
		/// <summary>
		/// Left at 0, each call prints only the column at PaintCol and returns Deficit while more
		/// columns remain.
		/// </summary>
		private int _PaintPageWidth = 0;
		private int _PageNumber = 1;
		/// <summary>
		/// At 0 the page-number suffix is left off; above 0 it prints as "-n" after PageNumber.
		/// </summary>
		private int _HorizontalPageNumber = 0;
		private int _AllPageNumber = 1;
		private int _SequenceNumber = 0;
		private SectionType _SectionType = SectionType.Details;
		private int _PaintCol = 0;
		private bool _GridColumnsMerging = true;
		/// <summary>
		/// Needs an int under the Name of each merging column before a details row prints, since
		/// the unboxing cast in PaintGird fails on a missing key.
		/// </summary>
		private Hashtable _GridColumnsHeight = null;
		/// <summary>
		/// A single-row table whose existing columns name the keys to sum; AddSum leaves other keys
		/// alone.
		/// </summary>
		private DataTable _Subtotal = null;
		private DataTable _ProgressiveTotal = null;
		/// <summary>
		/// With FixedRows, a row whose SequenceNumber + 1 is a multiple of this ends merge runs
		/// (with 10: rows 9, 19, 29); it must not be 0 in that mode.
		/// </summary>
		private int _DetailsFixedRows = 10;
		private PrintDetailsFillType _DetailsFillType = PrintDetailsFillType.Gross;
		private bool _EndPage = false;
		private Font fFont = new Font("宋体", 9f);
		private Font fPointFont = new Font("宋体", 12.5f);	// 按0.72缩放后为9磅
		#endregion

		#region 属性
		/// <summary>
		/// 数据来源
		/// </summary>
		public DataSet DataSource
		{
			get { return _DataSource; }
			set { _DataSource = value; }
		}

		/// <summary>
		/// 打印方式
		/// </summary>
		public PaintReporType ReporType
		{
			get { return _ReporType; }
			set { _ReporType = value; }
		}

		/// <summary>
		/// 合计，列在打印时添加
		/// </summary>
		public DataTable Total
		{
			get { return _Total; }
			set { _Total = value; }
		}

		/// <summary>
		/// 套打：只打印数据
		/// </summary>
		public bool Overprint
		{
			get { return _Overprint; }
			set { _Overprint = value; }
		}

		/// <summary>
		/// 可打印的右端位置
		/// </summary>
		public int PaintPageWidth
		{
			get { return _PaintPageWidth; }
			set { _PaintPageWidth = value; }
		}

		/// <summary>
		/// 当前页码
		/// </summary>
		public int PageNumber
		{
			get { return _PageNumber; }
			set { _PageNumber = value; }
		}

		/// <summary>
		/// 横向页码
		/// </summary>
		public int HorizontalPageNumber
		{
			get { return _HorizontalPageNumber; }
			set { _HorizontalPageNumber = value; }
		}

		/// <summary>
		/// 共页数
		/// </summary>
		public int AllPageNumber
		{
			get { return _AllPageNumber; }
			set { _AllPageNumber = value; }
		}

		/// <summary>
		/// 当前数据行
		/// </summary>
		public int SequenceNumber
		{
			get { return _SequenceNumber; }
			set { _SequenceNumber = value; }
		}

		/// <summary>
		/// 当前节类型
		/// </summary>
		public SectionType SectionType
		{
			get { return _SectionType; }
			set { _SectionType = value; }
		}

		/// <summary>
		/// 表格开始打印的列
		/// </summary>
		public int PaintCol
		{
			get { return _PaintCol; }
			set { _PaintCol = value; }
		}

		/// <summary>
		/// 表格列是否可以与下一行合并
		/// </summary>
		public bool GridColumnsMerging
		{
			get { return _GridColumnsMerging; }
			set { _GridColumnsMerging = value; }
		}

		/// <summary>
		/// 表格每列尚未打印的合并高度
		/// </summary>
		public Hashtable GridColumnsHeight
		{
			get { return _GridColumnsHeight; }
			set { _GridColumnsHeight = value; }
		}

		/// <summary>
		/// 小计
		/// </summary>
		public DataTable Subtotal
		{
			get { return _Subtotal; }
			set { _Subtotal = value; }
		}

		/// <summary>
		/// 累计
		/// </summary>
		public DataTable ProgressiveTotal
		{
			get { return _ProgressiveTotal; }
			set { _ProgressiveTotal = value; }
		}

		/// <summary>
		/// 约定的行数
		/// </summary>
		public int DetailsFixedRows
		{
			get { return _DetailsFixedRows; }
			set { _DetailsFixedRows = value; }
		}

		/// <summary>
		/// 细节填充类型
		/// </summary>
		public PrintDetailsFillType DetailsFillType
		{
			get { return _DetailsFillType; }
			set { _DetailsFillType = value; }
		}

		/// <summary>
		/// 是否为最后一页
		/// </summary>
		public bool EndPage
		{
			get { return _EndPage; }
			set { _EndPage = value; }
		}
		#endregion

		#region 方法
		/// <summary>
		/// 打印输出一个元素
		/// </summary>
		public PageSizeAdapt PaintElement(Graphics G, object oElement)
		{
			// Mono的打印机Graphics没有可见边界，其上文字总以磅为单位：线条也改用磅，
			// 并按0.72缩放，使1单位仍为1/100英寸，与预览一致
			if (G.VisibleClipBounds.IsEmpty)
			{
				G.PageUnit = GraphicsUnit.Point;
				G.Transform = new Matrix(0.72f, 0, 0, 0.72f, 0, 0);
			}

			// Only grids can report Deficit; lines, labels and any other object yield Adapt, and
			// other objects draw nothing.
			if (oElement is GirdElement)
				return PaintGird(G, (GirdElement)oElement);

			if (oElement is LineElement)
			{
				LineElement le = (LineElement)oElement;
				if (!Overprint)
					PaintLine(G, le.LineStyle, le.LineColor, le.DashValues, le.StartPoint, le.EndPoint);
			}
			else if (oElement is LabelElement)
				PaintLabel(G, (LabelElement)oElement);

			return PageSizeAdapt.Adapt;
		}

		/// <summary>
		/// 打印标签
		/// </summary>
		private void PaintLabel(Graphics G, LabelElement le)
		{
			string sText = le.Text;
			// Type is checked before FieldName, so a page-number label never reads data; Text "第"
			// with PageNumber 3 and HorizontalPageNumber 2 prints "第3-2".
			if (le.Type == LabelElementType.PageNumber)
			{
				sText = sText + PageNumber;
				if (HorizontalPageNumber > 0)
					sText = sText + "-" + HorizontalPageNumber;
			}
			else if (le.Type == LabelElementType.AllPageNumber)
				sText = sText + AllPageNumber;
			else if (le.FieldName != string.Empty)
				sText = GetValue(le.DataSource, le.FieldName, le.FieldElementType);
			else if (Overprint && le.Name != string.Empty)
			{
				// 套打时不打印模板中的固定文字（试用版字样没有名称，照常打印）
				return;
			}

			Rectangle rRect = new Rectangle(le.Location, le.Size);
			PaintText(G, rRect, sText, le.TextColor);
			if (Overprint)
				return;
			// Each side is drawn on its own, so a None side leaves a gap while the others still
			// meet at the corners.
			PaintLine(G, le.LeftLineStyle, Color.Black, null, new Point(rRect.Left, rRect.Top), new Point(rRect.Left, rRect.Bottom));
			PaintLine(G, le.TopLineStyle, Color.Black, null, new Point(rRect.Left, rRect.Top), new Point(rRect.Right, rRect.Top));
			PaintLine(G, le.RightLineStyle, Color.Black, null, new Point(rRect.Right, rRect.Top), new Point(rRect.Right, rRect.Bottom));
			PaintLine(G, le.BottonLineStyle, Color.Black, null, new Point(rRect.Left, rRect.Bottom), new Point(rRect.Right, rRect.Bottom));
		}

		/// <summary>
		/// 打印表格的一行，超出PaintPageWidth的列留给下一横向页
		/// </summary>
		private PageSizeAdapt PaintGird(Graphics G, GirdElement ge)
		{
			// X restarts at the grid's left even when PaintCol is above 0, so a continuation page
			// begins its first column at the same edge.
			int iX = ge.Location.X;
			for (int i = PaintCol; i < ge.Columns.Count; ++i)
			{
				GirdColumnElement gce = (GirdColumnElement)ge.Columns[i];
				// The i > PaintCol test lets the first column print even when it alone is too
				// wide, so each call advances. With X at 50, limit 500 and three columns 200 wide,
				// column 2 would end at 650, so PaintCol becomes 2 and the next call prints it
				// from 50.
				if (i > PaintCol && iX + gce.Width > PaintPageWidth)
				{
					PaintCol = i;
					return PageSizeAdapt.Deficit;
				}

				string sText = gce.Text;
				// Fixed caption text is blanked when overprinting, but bound values still print.
				if (gce.FieldName != string.Empty)
					sText = GetValue(ge.DataSource, gce.FieldName, gce.FieldElementType);
				else if (Overprint)
					sText = string.Empty;

				Rectangle rCell = new Rectangle(iX, ge.Location.Y, gce.Width, ge.Size.Height);
				iX = iX + gce.Width;
				if (gce.Merging && SectionType == SectionType.Details)
				{
					// 与下一行的值相同时本行暂不打印，高度留给下一行；页的最后一行结束合并
					int iRunHeight = (int)GridColumnsHeight[gce.Name] + ge.Size.Height;
					DataTable dtData = DataSource.Tables[ge.DataSource];
					// Ends a run on the last fixed row of a page so a merged cell never spans two
					// pages.
					bool bPageLastRow = DetailsFillType == PrintDetailsFillType.FixedRows && (SequenceNumber + 1) % DetailsFixedRows == 0;
					// With row height 20 and three equal values, the first two rows store 20 and
					// 40 and draw nothing; the third gets 60 and draws one cell covering all three
					// rows.
					if (GridColumnsMerging && !bPageLastRow && SequenceNumber + 1 < dtData.Rows.Count &&
						dtData.Rows[SequenceNumber + 1][gce.FieldName].ToString() == sText)
					{
						// iX has already moved past this column, so columns to the right keep
						// their places.
						GridColumnsHeight[gce.Name] = iRunHeight;
						continue;
					}
					GridColumnsHeight[gce.Name] = 0;
					// The cell grows upward so that its bottom stays on the current row.
					rCell = new Rectangle(rCell.X, rCell.Bottom - iRunHeight, rCell.Width, iRunHeight);
				}

				PaintText(G, rCell, sText, Color.Black);
				if (!Overprint)
					G.DrawRectangle(Pens.Black, rCell);
			}
			PaintCol = 0;
			return PageSizeAdapt.Adapt;
		}

		/// <summary>
		/// 取得字段的打印值；细节中打印的值计入小计与累计
		/// </summary>
		private string GetValue(string sDataSource, string sFieldName, ReportElementType eFieldElementType)
		{
			// Sum tables are keyed by table name plus field name, so "Orders" and "Amount" give
			// "OrdersAmount". Subtotal and running total read a column the caller must already
			// have added.
			string sKey = sDataSource + sFieldName;
			if (eFieldElementType == ReportElementType.Subtotal)
				return Subtotal.Rows[0][sKey].ToString();
			if (eFieldElementType == ReportElementType.ProgressiveTotal)
				return ProgressiveTotal.Rows[0][sKey].ToString();

			DataTable dtData = DataSource.Tables[sDataSource];
			if (eFieldElementType == ReportElementType.Total)
			{
				// 合计只在最后一页打印
				if (!EndPage)
					return string.Empty;
				// The first total for a key sums every row of the table, not only printed ones,
				// and caches the result in a new column; later calls reuse it.
				if (!Total.Columns.Contains(sKey))
				{
					decimal dTotal = 0;
					foreach (DataRow dr in dtData.Rows)
						dTotal = dTotal + Convert.ToDecimal(dr[sFieldName]);
					Total.Columns.Add(sKey);
					Total.Rows[0][sKey] = dTotal;
				}
				return Total.Rows[0][sKey].ToString();
			}

			// 超出数据的行（整页填充、约定行数的补充行）打印为空行
			if (SequenceNumber >= dtData.Rows.Count)
				return string.Empty;

			object oValue = dtData.Rows[SequenceNumber][sFieldName];
			// Only Details elements add to the sums, so the same field shown in headers or footers
			// is not counted again.
			if (SectionType == SectionType.Details)
			{
				AddSum(Subtotal, sKey, oValue);
				AddSum(ProgressiveTotal, sKey, oValue);
			}
			return oValue.ToString();
		}

		/// <summary>
		/// 值计入小计或累计
		/// </summary>
		private void AddSum(DataTable dtSum, string sKey, object oValue)
		{
			// Keys without a column, or a null table, are skipped; the stored value must parse as
			// decimal, so such columns start at a number such as 0.
			if (dtSum != null && dtSum.Columns.Contains(sKey))
				dtSum.Rows[0][sKey] = decimal.Parse(dtSum.Rows[0][sKey].ToString()) + Convert.ToDecimal(oValue);
		}

		/// <summary>
		/// 打印文本
		/// </summary>
		private void PaintText(Graphics G, Rectangle rRect, string sText, Color cTextColor)
		{
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
			using (SolidBrush sbText = new SolidBrush(cTextColor))
				G.DrawString(sText, G.PageUnit == GraphicsUnit.Point ? fPointFont : fFont, sbText, rRect, sf);
		}

		/// <summary>
		/// 按样式打印线条
		/// </summary>
		private void PaintLine(Graphics G, BaseElement.BorderLineStyle eLineStyle, Color cLineColor, float[] fDashValues, Point pStart, Point pEnd)
		{
			if (eLineStyle == BaseElement.BorderLineStyle.None)
				return;
			using (Pen pLine = new Pen(cLineColor))
			{
				// Solid ignores fDashValues; Dash with null keeps the pen's default dash pattern.
				if (eLineStyle == BaseElement.BorderLineStyle.Dash)
				{
					pLine.DashStyle = DashStyle.Dash;
					if (fDashValues != null)
						pLine.DashPattern = fDashValues;
				}
				G.DrawLine(pLine, pStart, pEnd);
			}
		}
		#endregion
	}
}
