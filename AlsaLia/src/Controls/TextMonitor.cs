/*
 * A borderless, topmost form that shows one line of text in a rounded box sized to fit it.
 * ShowText measures the text, resizes the form, stores the text, reshapes the region and
 * invalidates the form. OnPaintBackground then draws the optional frame and OnPaint draws the
 * stored text. Font, colours, frame and opacity come from the constructor. The form is created
 * non-activating so that showing it leaves keyboard focus where it was. SetBitmap is a separate
 * path that pushes a 32-bit ARGB bitmap straight to the window through UpdateLayeredWindow.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using AlsaLia.WindowsInterop;

namespace AlsaLia.Controls
{
	public partial class TextMonitor : Form 
	{
		private const int WS_EX_NOACTIVATE = 0x8000000;
		private string m_CurrentText = null;

		private bool showFieldBorder = true;

		private Font labelFont;
		private Color labelColor;

		private Color backColor;

		/// <summary>
		/// 255 means fully opaque. The same value sets the form Opacity and the alpha of the frame
		/// pen.
		/// </summary>
		private byte transparency = 255;
		private int curveRadius = 3;

		/// <summary>
		/// Uses Arial 12 in black and leaves the frame on and full opacity at their field defaults.
		/// </summary>
		public TextMonitor()
		{
			InitializeComponent();
			labelFont = new Font("Arial", 12);
			labelColor = Color.Black;
		}

		public TextMonitor(
			string FontName, 
			int FontSize,
			int FontColor, 
			bool FontBold, 
			bool FontItalic,
			bool FontUnderline,
			bool FontStrikeout,
			bool ShowFieldBorder,
			int Transparency, 
			int BackColor)
		{
			InitializeComponent();

			//*** Create the font
			FontStyle fontStyle = FontStyle.Regular;
			if (FontBold) 
				fontStyle |= FontStyle.Bold;
			if (FontItalic) 
				fontStyle |= FontStyle.Italic;
			if (FontUnderline) 
				fontStyle |= FontStyle.Underline;
			if (FontStrikeout) 
				fontStyle |= FontStyle.Strikeout;
			labelFont = new Font(FontName, FontSize, fontStyle);

			//*** Output vars
			int R = FontColor & 0xff;
			// Colours arrive packed with red in the low byte, so 0x0000FF is red and 0xFF0000 is
			// blue.
			int G = (FontColor & 0xff00) >> 8;
			int B = (FontColor & 0xff0000) >> 16;
			labelColor = Color.FromArgb(R, G, B);
			
			//*** Background
			R = BackColor & 0xff;
			G = (BackColor & 0xff00) >> 8;
			B = (BackColor & 0xff0000) >> 16;
			backColor = Color.FromArgb(R, G, B);

			this.showFieldBorder = ShowFieldBorder;

			// Convert.ToByte throws for values outside 0 to 255. For example, 128 gives an Opacity
			// of about 0.50.
			transparency = Convert.ToByte(Transparency);
			Opacity = transparency / 255.0;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_NOACTIVATE;	//don't steal away the keyboard focus
				return cp;
			}
		}
		
		internal void ShowText(string typedText)
		{
			// Calls after disposal are ignored.
			if (this.IsDisposed)
				return;

			this.BackColor = backColor;
			// This Graphics is used only to measure the text.
			Graphics g = Graphics.FromHwnd(this.Handle);

			//*** Set for max rendering quality
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

			//*** Change the size to trim the window
			SizeF fitToText = g.MeasureString(typedText, labelFont);
			g.Dispose();
			// Adds 10 pixels of padding to each dimension, so a text measuring 100 by 18 gives a
			// 110 by 28 form.
			this.Width = Convert.ToInt32(fitToText.Width + 10);
			this.Height = Convert.ToInt32(fitToText.Height + 10);

			this.m_CurrentText = typedText;
			
			//*** Change the form shape
			using (GraphicsPath path = GetRoundedRectangle())
				this.Region = new Region(path);
			// The actual drawing happens in the paint handlers after this invalidation.
			this.Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);

			// The frame colour is fixed, and its alpha follows the transparency setting.
			if (showFieldBorder == true)
			{
				Color penColor = Color.FromArgb(transparency, 194, 194, 229);
				// With the radius of 3, each corner arc is drawn in a 6 by 6 box.
				int diameter = curveRadius * 2;
				int width = this.Width - 1;
				int height = this.Height - 1;

				using (Pen framePen = new Pen(penColor))
				{
					//*** Top left
					e.Graphics.DrawArc(framePen, 0, 1, diameter, diameter, 270, -90);
			
					//*** Top right
					e.Graphics.DrawArc(framePen, width - diameter - 1, 1, diameter, diameter, 0, -90);

					//*** Bottom right
					e.Graphics.DrawArc(framePen, width - diameter - 1, height - diameter - 1, diameter, diameter, 90, -90);

					//*** Bottom left
					e.Graphics.DrawArc(framePen, 0, height - diameter - 1, diameter, diameter, 180, -90);

					//*** Top middle
					e.Graphics.DrawLine(framePen, curveRadius, 0, width - diameter + 2, 0);
		
					//*** Bottom middle
					e.Graphics.DrawLine(framePen, curveRadius, height - 1, width - diameter + 2, height - 1);

					//*** Top left side
					e.Graphics.DrawLine(framePen, 0, curveRadius, 0, height - diameter + 2);

					//*** Bottom right side
					e.Graphics.DrawLine(framePen, width - 1, curveRadius, width - 1, height - diameter + 2);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

			SizeF fitToText = e.Graphics.MeasureString(m_CurrentText, labelFont);
			// The text starts 5 pixels from the left and is centred vertically on its measured
			// height.
			RectangleF rectangle = new RectangleF(5, (this.Height - fitToText.Height) / 2, this.Width - 5, fitToText.Height);
			
			using (SolidBrush labelBrush = new SolidBrush(labelColor))
			{
				e.Graphics.DrawString(m_CurrentText, labelFont, labelBrush, rectangle);
			}
		}

		public  void SetBitmap(Bitmap bitmap, byte opacity)
		{
			// Per-pixel alpha is required, so any other pixel format is rejected before any GDI
			// resources are taken.
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");

            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;

			try
			{
				// Converts the GDI+ bitmap to a GDI handle, which is selected into the memory DC
				// as the source for the update.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));	// grab a GDI handle from this GDI+ bitmap
				oldBitmap = Win32.SelectObject(memDc, hBitmap);

				Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
                Win32.Point pointSource = new Win32.Point(0, 0);
                Win32.Point topPos = new Win32.Point(Left, Top);
                Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
				blend.BlendOp = Win32.AC_SRC_OVER;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = Win32.AC_SRC_ALPHA;

                // The constant opacity is combined with each pixel's own alpha, and the window is
                // placed at its current Left and Top.
                Win32.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, Win32.ULW_ALPHA);
			}
			finally
			{
                // The old bitmap is selected back before the new one is deleted, and the memory DC
                // is deleted last.
                Win32.ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					Win32.SelectObject(memDc, oldBitmap);
					Win32.DeleteObject(hBitmap);
				}
				Win32.DeleteDC(memDc);
			}
		}

		#region Form Shaping

		/// <summary>
		/// Traces the outline anticlockwise, with each arc sweeping minus 90 degrees. AddArc joins
		/// consecutive arcs with straight edges and CloseFigure closes the last gap. For a 110 by
		/// 28 form, the bottom-left arc sits in a 6 by 6 box at (0, 21). The caller owns the
		/// returned path, and ShowText disposes it once the Region is built.
		/// </summary>
		private GraphicsPath GetRoundedRectangle()
		{
			GraphicsPath gp = new GraphicsPath();
			gp.StartFigure();
			int diameter = curveRadius * 2;
			int width = this.Width - 1;
			int height = this.Height - 1;

			//*** Bottom left
			gp.AddArc(0, height - diameter, diameter, diameter, 180, -90);

			//*** Bottom right
			gp.AddArc(width - diameter, height - diameter, diameter, diameter, 90, -90);

			//*** Top right
			gp.AddArc(width - diameter, 0, diameter, diameter, 0, -90);

			//*** Top left
			gp.AddArc(0, 0, diameter, diameter, 270, -90);

			//*** Close the shape
			gp.CloseFigure();
			return gp; 
		}

		#endregion
	}
}
