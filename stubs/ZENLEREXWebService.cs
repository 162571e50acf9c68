// 替身：代替产品的报表 Web 服务（服务器）。Execute 在一个存储文件上做真实的查询与更新，
// 存储文件是 System_Report 行的 DataSet XML（ReportCode、GroupInputCode、ReportFile）。
using System;
using System.Data;
using System.IO;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 报表Web服务。
	/// </summary>
	public class ZENLEREXWebService
	{
		private string _StoreFile = Path.Combine(Path.GetDirectoryName(typeof(ZENLEREXWebService).Assembly.Location), "ReportStore.xml");

		/// <summary>
		/// 存储文件，默认在程序集旁
		/// </summary>
		public string StoreFile
		{
			get { return _StoreFile; }
			set { _StoreFile = value; }
		}

		/// <summary>
		/// 执行请求数据集所指的操作；失败时结果带Exception表
		/// </summary>
		public bool Execute(DataSet inDS, ref DataSet resultDS)
		{
			resultDS = new DataSet();
			try
			{
				DataSet dsStore = new DataSet();
				dsStore.ReadXml(StoreFile);
				DataTable dtStore = dsStore.Tables["System_Report"];
				if (inDS.DataSetName == "Report_QueryOneOperation")
				{
					DataTable dtReports = dtStore.Clone();
					foreach (DataRow dr in dtStore.Rows)
					{
						bool bMatch = true;
						foreach (DataRow drCondition in inDS.Tables["QueryCondition"].Rows)
							if (dr[drCondition["Name"].ToString()].ToString() != drCondition["Value"].ToString())
								bMatch = false;
						if (bMatch)
							dtReports.ImportRow(dr);
					}
					resultDS.Tables.Add(dtReports);
					return true;
				}
				if (inDS.DataSetName == "Report_UpdateOperation")
				{
					foreach (DataRow drReport in inDS.Tables["Report"].Rows)
					{
						DataRow drStore = null;
						foreach (DataRow dr in dtStore.Rows)
							if (dr["ReportCode"].ToString() == drReport["ReportCode"].ToString())
								drStore = dr;
						if (drStore == null)
							throw new Exception("报表不存在：" + drReport["ReportCode"]);
						drStore["ReportFile"] = drReport["ReportFile"];
					}
					dsStore.WriteXml(StoreFile);
					return true;
				}
				throw new Exception("不支持的操作：" + inDS.DataSetName);
			}
			catch (Exception Error)
			{
				DataTable dtException = new DataTable("Exception");
				dtException.Columns.Add("Message");
				dtException.Rows.Add(Error.Message);
				resultDS.Tables.Add(dtException);
				return false;
			}
		}
	}
}
