// 替身：代替 Crownwood.Magic.Controls（DotNetMagic）的 TabControl 与 TabPage，该库没有注册源可取。
// 只有对话框用到的成员，建在 System.Windows.Forms.TabControl 上，每页显示在有标题的标签下。
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	/// <summary>
	/// 描述 标签控件。
	/// </summary>
	public class TabControl : System.Windows.Forms.TabControl
	{
		private BorderStyle _BorderStyle = BorderStyle.None;
		private bool _IDEPixelArea = false;

		/// <summary>
		/// 边框样式
		/// </summary>
		public BorderStyle BorderStyle
		{
			get { return _BorderStyle; }
			set { _BorderStyle = value; }
		}

		/// <summary>
		/// IDE风格的像素区域
		/// </summary>
		public bool IDEPixelArea
		{
			get { return _IDEPixelArea; }
			set { _IDEPixelArea = value; }
		}

		/// <summary>
		/// 标签在上端
		/// </summary>
		public bool PositionTop
		{
			get { return Alignment == TabAlignment.Top; }
			set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
		}
	}

	/// <summary>
	/// 描述 标签页。
	/// </summary>
	public class TabPage : System.Windows.Forms.TabPage
	{
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
