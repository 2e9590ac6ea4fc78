/*
 * A menu entry drawn as a panel inside a ModelessMenu, sized from its Action's title and
 * forwarding clicks, hover and window messages to that Action. A click may hide the root menu and
 * always hides the parent's current child menu. If the Action has child items, a child
 * ModelessMenu is created once per parent and shown beside the parent at this button's height. An
 * empty title turns the entry into a separator, and an owner-drawn Action paints the whole button
 * itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaLia.Common.Menus
{
    public class MenuButton : Panel
    {
        public Action Action;
        public ModelessMenu ParentMenu;
        Font font = new Font("Verdana", 8.0f);

        public MenuButton(ModelessMenu parentMenu, Action action, int y)
            : base()
        {
            ParentMenu = parentMenu;
            Action = action;
            InitializeComponent();
            Height = 20;
            Width = 250;
            Location = new Point(0, y);
            // An empty title marks a separator, which OnPaint draws as a gray line, so the entry
            // is given half the normal height.
            if (Action.Title.Equals(""))
            {
                Height = 10;
            }
            // Ampersands are stripped before measuring, so the width matches the text OnPaint
            // actually draws.
            Action.Title = Action.Title.Replace("&", "");
            Graphics g = CreateGraphics();
            // This replaces the fixed width of 250 set above: 30 plus the measured text width,
            // capped at 250. A title measuring 100 gives 130, and one measuring 400 gives 280.
            Width = (int)System.Math.Round(30.0 + System.Math.Min(250, g.MeasureString(Action.Title, font).Width));
            g.Dispose();
            // Owner-drawn actions ignore the measured size and always get 150 by 40.
            if (action.IsOwnerDrawn)
            {
                Height = 40;
                Width = 150;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (Action.Enabled)
            {
                if (Action.CloseOnClick)
                {
                    ModelessMenu.Root.Hide();
                }
                // The previous submenu of this parent is hidden before any new one is shown,
                // because the parent holds only one Child menu at a time.
                if (ParentMenu.Child != null)
                {
                    ParentMenu.Child.Hide();
                }
                ParentMenu.ChildShown = false;
                if (Action.ChildItems.Count > 0)
                {
                    if (ParentMenu.Child == null)
                    {
                        // The child menu is created lazily and reused for every later submenu of
                        // this parent.
                        ParentMenu.Child = new ModelessMenu(ParentMenu);
                    }
                    ParentMenu.ChildShown = true;
                    // The submenu opens at the parent's right edge, level with this button: x is
                    // parent Left plus Width, and y is parent Top plus this button's Top.
                    ParentMenu.Child.Show(Action.ChildItems, ParentMenu.Left + ParentMenu.Width, ParentMenu.Top + Top);

                }
                // The Action runs only after the menus have been hidden or shown.
                Action.DoAction(this, new EventArgs());
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Separators get no highlight, but the Action is still told about the hover.
            if (Action.Title != "")
            {
                BackColor = Color.Blue;
            }
            Action.OnMouseEnter();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Action.IsOwnerDrawn)
            {
                Action.Paint(e.Graphics, ClientRectangle);
                return;
            }
            if (Action.Title.Equals(""))
            {
                e.Graphics.DrawLine(Pens.Gray, 0, Height / 2, Width, Height / 2);
            }
            else
            {
                Brush drawBrush = Brushes.Black;
                if (!Action.Enabled)
                {
                    drawBrush = Brushes.Gray;
                }

                StringFormat strFormat = new StringFormat();
                strFormat.Trimming = StringTrimming.EllipsisCharacter;
                strFormat.FormatFlags |= StringFormatFlags.LineLimit;
                strFormat.LineAlignment = StringAlignment.Center;
                // Text starts 20 pixels in, leaving room at the right for the submenu arrow, and
                // is centred vertically with an ellipsis when it does not fit.
                e.Graphics.DrawString(Action.Title, font, drawBrush, new Rectangle(20, 0, Width - 25, Height), strFormat);
                if (Action.HasSubmenu)
                {
                    // The right-pointing triangle runs from (Width-8, 5) to (Width-2, Height/2) to
                    // (Width-8, Height-5).
                    e.Graphics.FillPolygon(drawBrush, new Point[] { new Point(Width - 8, 5), new Point(Width - 2, Height / 2), new Point(Width - 8, Height - 5) });
                }
                strFormat.Dispose();
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The Action is disposed whatever the disposing flag says.
            if (Action != null) { Action.Dispose(); }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);            
        }

        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.BackColor = Color.Transparent;
        }
        #endregion

        protected override void WndProc(ref Message m)
        {
            if (Action != null)
            {
                // The Action sees every window message before the panel's own processing.
                Action.ProcessMessage(ref m);
            }
            base.WndProc(ref m);
        }
    }
}
