/*
 * Turns one template DataRow into a LineElement, a GirdElement with its columns, or a
 * LabelElement, shifted by the given offsets. Every number and flag is stored as text and parsed,
 * so a malformed value throws a FormatException.
 */
using System;
using System.Data;
using System.Drawing;
using ZENLEREX.Win.Reporting.Basics.Cartography;
using ZENLEREX.Win.Reporting.Basics.Enums;

namespace ZENLEREX.Win.Reporting.Basics
{
	/// <summary>
	/// 描述 由模板行创建报表元素。
	/// </summary>
	public class TemplateStructure
	{
		/// <summary>
		/// 按元素行创建元素，位置为行中位置加上移动值
		/// </summary>
		public object GetNewElement(DataRow drElement, string sSectionName, int iMoveLocationX, int iMoveLocationY, DataTable dtGridColumnElement)
		{
			// For example, Left 100 with iMoveLocationX 20 gives X 120.
			Point pLocation = new Point(int.Parse(drElement["Left"].ToString()) + iMoveLocationX, int.Parse(drElement["Top"].ToString()) + iMoveLocationY);
			Size sSize = new Size(int.Parse(drElement["Width"].ToString()), int.Parse(drElement["Height"].ToString()));
			string sName = drElement["Name"].ToString();
			ReportElementType eElementType = (ReportElementType)int.Parse(drElement["ElementType"].ToString());

			// Width and Height act as the end offset: a start of (10, 10) with size (200, 0) draws
			// to (210, 10).
			if (eElementType == ReportElementType.Line)
				return new LineElement(pLocation, pLocation + sSize);

			if (eElementType == ReportElementType.Gird)
			{
				GirdElement ge = new GirdElement();
				ge.Name = sName;
				ge.Location = pLocation;
				ge.Size = sSize;
				ge.DataSource = drElement["DataSource"].ToString();
				// Columns are matched on both grid name and section name, so a grid name reused in
				// another section keeps its own columns.
				DataRow[] drsGridColumn = dtGridColumnElement.Select("GridName='" + sName + "' and SectionName='" + sSectionName + "'");
				foreach (DataRow drGridColumn in drsGridColumn)
				{
					GirdColumnElement gce = new GirdColumnElement();
					gce.Name = drGridColumn["Name"].ToString();
					gce.Text = drGridColumn["Text"].ToString();
					gce.Width = int.Parse(drGridColumn["Width"].ToString());
					gce.FieldName = drGridColumn["FieldName"].ToString();
					gce.FieldElementType = (ReportElementType)int.Parse(drGridColumn["FieldElementType"].ToString());
					gce.Merging = bool.Parse(drGridColumn["Merging"].ToString());
					ge.Columns.Add(gce);
				}
				return ge;
			}

			// Every other element type, Label and the field kinds included, becomes a label. Only
			// Cell reads the data binding, yet all of them need a LabelType value.
			LabelElement le = new LabelElement(pLocation, sSize);
			le.Name = sName;
			le.Text = drElement["Text"].ToString();
			le.Type = (LabelElementType)int.Parse(drElement["LabelType"].ToString());
			if (eElementType == ReportElementType.Cell)
			{
				le.DataSource = drElement["DataSource"].ToString();
				le.FieldName = drElement["FieldName"].ToString();
				le.FieldElementType = (ReportElementType)int.Parse(drElement["FieldElementType"].ToString());
			}
			return le;
		}
	}
}
