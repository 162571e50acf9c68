/*
 * Shows a standard Windows Forms message box through one static call and returns which button the
 * user chose.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 系统的消息窗口。
	/// </summary>
	public class MessageWindow
	{
		/// <summary>
		/// 显示消息窗口
		/// </summary>
		public static DialogResult Show(string sText, string sCaption, MessageBoxButtons mbButtons, MessageBoxIcon mbIcon)
		{
			// The call blocks until the user closes the box.
			return MessageBox.Show(sText, sCaption, mbButtons, mbIcon);
		}
	}
}
