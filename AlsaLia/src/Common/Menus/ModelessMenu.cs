using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AlsaLia.Common.Menus
{
    /// <summary>
    /// One menu entry. Clicking it runs the handler it was created with; an empty title is a
    /// separator. Disposing it disposes its child items.
    /// </summary>
    public class Action : IDisposable
    {
        private readonly EventHandler handler;

        public Action(string title, EventHandler handler)
        {
            Title = title;
            this.handler = handler;
            Enabled = true;
            CloseOnClick = true;
            ChildItems = new ActionList();
        }

        public string Title { get; set; }
        public bool Enabled { get; set; }
        public bool CloseOnClick { get; set; }
        public ActionList ChildItems { get; private set; }

        public bool HasSubmenu
        {
            get { return ChildItems.Count > 0; }
        }

        /// <summary>
        /// Owner-drawn entries paint their whole row through Paint.
        /// </summary>
        public virtual bool IsOwnerDrawn
        {
            get { return false; }
        }

        public virtual void Paint(Graphics g, Rectangle bounds)
        {
        }

        public virtual void OnMouseEnter()
        {
        }

        public virtual void ProcessMessage(ref Message m)
        {
        }

        public void DoAction(object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void Dispose()
        {
            ChildItems.Clear();
        }
    }

    /// <summary>
    /// A borderless, topmost menu window that does not take focus, one MenuButton per action.
    /// </summary>
    public class ModelessMenu : Form
    {
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private static ModelessMenu root;

        public ModelessMenu Child;
        public bool ChildShown;

        public static ModelessMenu Root
        {
            get
            {
                if (root == null || root.IsDisposed)
                {
                    root = new ModelessMenu(null);
                }
                return root;
            }
        }

        public ModelessMenu(ModelessMenu parent)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            if (parent != null)
            {
                Owner = parent;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        /// <summary>
        /// Lays out one row per action from the top at screen point x, y. The rows of an earlier
        /// Show are dropped without disposing their actions, which the caller may still hold.
        /// </summary>
        public void Show(List<Action> items, int x, int y)
        {
            SuspendLayout();
            foreach (MenuButton old in Controls.OfType<MenuButton>().ToList())
            {
                old.Action = null;
                old.Dispose();
            }
            int top = 0;
            int width = 0;
            foreach (Action action in items)
            {
                MenuButton button = new MenuButton(this, action, top);
                Controls.Add(button);
                top += button.Height;
                width = Math.Max(width, button.Width);
            }
            foreach (MenuButton button in Controls.OfType<MenuButton>())
            {
                button.Width = width;
            }
            ResumeLayout();
            Location = new Point(x, y);
            ClientSize = new Size(width, top);
            Show();
        }

        /// <summary>
        /// Hiding a menu also hides its open child.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible && Child != null)
            {
                Child.Hide();
                ChildShown = false;
            }
        }
    }
}
