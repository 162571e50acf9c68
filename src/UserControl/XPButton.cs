/*
 * Defines a Button subclass that paints itself: a system button frame in normal, pushed or
 * inactive state, with the text centred on it. The shape and style enums have one value each. The
 * shape, style and state properties are only stored here; painting does not consult them.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 描述 按钮的外观类型。
	/// </summary>
	public class emunType
	{
		/// <summary>
		/// 按钮形状
		/// </summary>
		public enum BtnShape : int { Rectangle = 0 };

		/// <summary>
		/// 按钮风格
		/// </summary>
		public enum XPStyle : int { Default = 0 };
	}

	/// <summary>
	/// 描述 XP风格的按钮。
	/// </summary>
	public class XPButton : Button
	{
		#region XPButton成员
		private emunType.BtnShape _BtnShape = emunType.BtnShape.Rectangle;
		private emunType.XPStyle _BtnStyle = emunType.XPStyle.Default;
		private int _OperationState = 0;
		private bool _StateAdd = false;
		private bool _StateBrowse = false;
		private bool _StateUpdate = false;
		#endregion

		#region 属性
		/// <summary>
		/// 按钮形状
		/// </summary>
		public emunType.BtnShape BtnShape
		{
			get { return _BtnShape; }
			set { _BtnShape = value; }
		}

		/// <summary>
		/// 按钮风格
		/// </summary>
		public emunType.XPStyle BtnStyle
		{
			get { return _BtnStyle; }
			set { _BtnStyle = value; }
		}

		/// <summary>
		/// 操作状态
		/// </summary>
		public int OperationState
		{
			get { return _OperationState; }
			set { _OperationState = value; }
		}

		/// <summary>
		/// 新增状态
		/// </summary>
		public bool StateAdd
		{
			get { return _StateAdd; }
			set { _StateAdd = value; }
		}

		/// <summary>
		/// 浏览状态
		/// </summary>
		public bool StateBrowse
		{
			get { return _StateBrowse; }
			set { _StateBrowse = value; }
		}

		/// <summary>
		/// 修改状态
		/// </summary>
		public bool StateUpdate
		{
			get { return _StateUpdate; }
			set { _StateUpdate = value; }
		}
		#endregion

		#region 绘制
		/// <summary>
		/// 绘制矩形按钮：边框与居中的文本，文本高于按钮时也不裁掉
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Pushed is shown only while the mouse is captured and inside the button, so dragging
			// out of a held button draws it raised.
			ButtonState bsState = ButtonState.Normal;
			if (!Enabled)
				bsState = ButtonState.Inactive;
			else if (Capture && ClientRectangle.Contains(PointToClient(MousePosition)))
				bsState = ButtonState.Pushed;
			// The frame fills the whole client area and base painting is not called, so this draws
			// the full face.
			ControlPaint.DrawButton(e.Graphics, ClientRectangle, bsState);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			// An ampersand in Text underlines the next character instead of being printed.
			sf.HotkeyPrefix = HotkeyPrefix.Show;
			sf.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
			// Disabled buttons use the system gray text color instead of ForeColor.
			using (SolidBrush sbText = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				e.Graphics.DrawString(Text, Font, sbText, ClientRectangle, sf);
		}
		#endregion
	}
}
