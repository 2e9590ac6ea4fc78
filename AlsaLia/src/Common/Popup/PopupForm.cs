/*
 * Base form for popups that subclasses size and arrange. It stays topmost, is created without
 * activating and without a parent, casts a drop shadow, and hides itself once the cursor is
 * outside its bounds. While visible and not arranging, each resize is recorded in BaseSize minus
 * TabSize, so subclasses can restore the size the user chose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace AlsaLia.Common.Popup
{
	public class PopupForm : System.Windows.Forms.Form
	{
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int CS_DROPSHADOW = 0x00020000;
		private System.ComponentModel.Container components ;
		public bool SideTop = false,SideLeft = false,SideBottom = true,SideRight=true;
		public System.Windows.Forms.DockStyle Dock = DockStyle.Bottom;

        public Size BaseSize = new Size(400, 190);
        public Size TabSize = new Size(0,0);
		/// <summary>
		/// Starts true, so resizes are not recorded until a subclass clears it after its own
		/// layout.
		/// </summary>
		protected bool ArrangingControls = true;

		public PopupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Arrange's the controls on the form based on the Width/Height/Opacity
		/// </summary>
		public virtual void ArrangeControls()
		{
		}
		/// <summary>
		/// Example: a resize to 420x210 with TabSize 20x20 stores BaseSize 400x190. Resizes while
		/// hidden or while arranging are ignored.
		/// </summary>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			if(Visible && !ArrangingControls)
			{
				BaseSize.Height = Height-TabSize.Height;
				BaseSize.Width = Width-TabSize.Width;
			}
		}
		/// <summary>
		/// Only restores a normal window state. buttonRect is unused here, and placement and
		/// showing are left to overrides.
		/// </summary>
		public  virtual void Show(Rectangle buttonRect)
		{
			this.WindowState = FormWindowState.Normal;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PopupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PopupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                // No-activate lets the popup appear without taking focus from the active window,
                // and a zero Parent keeps it a top-level window.
                cp.ExStyle |= WS_EX_NOACTIVATE;
                cp.Parent = IntPtr.Zero;
                return cp;
            }
        }

        public virtual void MouseLeft()
        {
            // Invoke runs Hide on the thread that owns the window handle, so this can be called
            // from other threads.
            this.Invoke(new delVoid(Hide));
        }

        delegate void delVoid();

        /// <summary>
        /// Leave also fires when the cursor moves onto a child control, so the screen-space bounds
        /// check below decides whether to hide.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            MouseMaybeLeftControl();
        }

        public void MouseMaybeLeftControl()
        {
            Point p = Control.MousePosition;
            if (!this.Bounds.Contains(p))
            {
                MouseLeft();
            }
        }


	}
}
