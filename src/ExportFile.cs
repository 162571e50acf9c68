/*
 * Exports a DataSet to a file the user picks in a save dialog. XML writes the whole DataSet, while
 * TXT and EXCEL write one table as delimited text with one line per row. Set DataSource,
 * ExpprtType and, if needed, ExpprtTableName and Separator before calling Export. EXCEL output is
 * tab-separated text in a file named .xls, and every field passes through QuoteValue. Any
 * exception is shown in a message box instead of reaching the caller.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace ZENLEREX.Win.Reporting.Export
{
    public class ExportFile
    {
        private DataSet _DataSource = null;
        private string _ExpprtTableName = string.Empty;
        /// <summary>
        /// Used only for TXT output; EXCEL always uses a tab.
        /// </summary>
        private string _Separator = ",";
        public enum ExpprtFileType : int { TXT = 0, EXCEL = 1, XML = 2 };
        private ExpprtFileType _ExpprtType = ExpprtFileType.EXCEL;

        /// <summary>
        /// 数据来源
        /// </summary>
        [
        DescriptionAttribute("数据来源"),
        CategoryAttribute("数据"),
        BrowsableAttribute(true),
        DefaultValueAttribute(null)
        ]
        public DataSet DataSource
        {
            get { return this._DataSource; }
            set { this._DataSource = value; }
        }

        /// <summary>
        /// 输出类型
        /// </summary>
        [
        DescriptionAttribute("输出类型"),
        CategoryAttribute("设计"),
        BrowsableAttribute(true),
        DefaultValueAttribute(null)
        ]
        public ExpprtFileType ExpprtType
        {
            get { return this._ExpprtType; }
            set { this._ExpprtType = value; }
        }

        /// <summary>
        /// 输出表名称
        /// </summary>
        [
        DescriptionAttribute("输出表名称"),
        CategoryAttribute("数据"),
        BrowsableAttribute(true),
        DefaultValueAttribute(null)
        ]
        public string ExpprtTableName
        {
            get { return this._ExpprtTableName; }
            set { this._ExpprtTableName = value; }
        }

        /// <summary>
        /// 分隔符
        /// </summary>
        [
        DescriptionAttribute("分隔符"),
        CategoryAttribute("数据"),
        BrowsableAttribute(true),
        DefaultValueAttribute(null)
        ]
        public string Separator
        {
            get { return this._Separator; }
            set { this._Separator = value; }
        }

        public ExportFile()
        {
        }

        public void Export()
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                if (this.ExpprtType == ExpprtFileType.EXCEL)
                    dialog.Filter = "excel files (*.xls)|*.xls";
                else if (this.ExpprtType == ExpprtFileType.TXT)
                    dialog.Filter = "txt files (*.txt)|*.txt";
                else
                {
                    dialog.Filter = "xml files (*.xml)|*.xml";
                }
                DialogResult r = dialog.ShowDialog();
                if (r == DialogResult.OK)
                {
                    // Checked only after the dialog closes, so with no data the user still picks a
                    // file and nothing is written.
                    if (this.DataSource == null) return;

                    string filename = dialog.FileName;
                    if (this.ExpprtType == ExpprtFileType.XML)
                    {
                        // Writes every table, so ExpprtTableName and Separator have no effect
                        // here.
                        DataSource.WriteXml(filename);
                        return;
                    }
                    DataTable dataTable = null;
                    // An empty name takes the first table. Otherwise the name is looked up, and an
                    // unknown name gives null, which the next check turns into a silent return.
                    if (this.ExpprtTableName == string.Empty && this.DataSource.Tables.Count > 0)
                        dataTable = this.DataSource.Tables[0];
                    else
                        dataTable = this.DataSource.Tables[this.ExpprtTableName];
                    if (dataTable == null) return;
                    string sLine = string.Empty;
                    // No header row is written, and every row, including the last, ends with CRLF.
                    foreach (DataRow objDataRow in dataTable.Rows)
                    {
                        string sValue = string.Empty;
                        foreach (DataColumn objDataColumn in dataTable.Columns)
                        {
                            // The first column starts the row without a leading delimiter. For
                            // example, values a and b,c with Separator "," give a,"b,c".
                            if (objDataColumn.Ordinal == 0)
                                sValue = QuoteValue(objDataRow[objDataColumn].ToString());
                            else
                                if (this.ExpprtType == ExpprtFileType.EXCEL)
                                    sValue = sValue + "\t" + QuoteValue(objDataRow[objDataColumn].ToString());
                                else
                                    sValue = sValue + this.Separator + QuoteValue(objDataRow[objDataColumn].ToString());
                        }
                        sLine = sLine + sValue + "\r\n";
                    }
                    // Passing false overwrites an existing file, and the text uses the platform
                    // default encoding.
                    StreamWriter oWrite = new StreamWriter(filename, false, Encoding.Default);
                    try
                    {
                        oWrite.Write(sLine);
                    }
                    finally
                    {
                        oWrite.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 值中含分隔符、引号或换行时加上引号，值中的引号写两次
        /// </summary>
        private string QuoteValue(string sValue)
        {
            // Quotes a value when it contains the active delimiter, a quote, CR or LF, and doubles
            // inner quotes. For example, say "hi" becomes "say ""hi""". An empty Separator skips
            // the delimiter test.
            string sSeparator = this.ExpprtType == ExpprtFileType.EXCEL ? "\t" : this.Separator;
            if ((sSeparator == string.Empty || !sValue.Contains(sSeparator)) && sValue.IndexOfAny(new char[] { '"', '\r', '\n' }) < 0)
                return sValue;
            return "\"" + sValue.Replace("\"", "\"\"") + "\"";
        }
    }
}
