using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Controls;
using Microsoft.Ink;
using Action = AlsaLia.Common.Menus.Action;

namespace Example
{
    /// <summary>
    /// Does the host application's part: loads the settings, starts the launcher icon and an ink
    /// panel, and prints what the icon asks of its host.
    /// </summary>
    internal static class Program
    {
        // Find, Add new, Productivity and My WordBases shown, the AW Monitor entries with Show.
        private const int CommonMenuFlags = 0x800 | 0x20000000 | 0x8000000 | 0x40000 | 0x2000000;

        [STAThread]
        private static void Main(string[] args)
        {
            SettingsManager.LoadXml(Path.Combine(StylusTriggeredIcon.GetUserPath(), "Settings.xml"));
            int menuFlags = args.Length > 0 ? Convert.ToInt32(args[0], 16) : CommonMenuFlags;
            bool actionPadOpen = false;

            var icon = new StylusTriggeredIcon
            {
                FloatingImage = Placeholder(42, 42, Color.SteelBlue),
                TaskbarImage = Placeholder(42, 42, Color.SteelBlue),
                LeftDockedImage = Placeholder(42, 42, Color.SeaGreen),
                RightDockedImage = Placeholder(42, 42, Color.SeaGreen),
                TopDockedImage = Placeholder(42, 42, Color.DarkOrange),
                BottomDockedImage = Placeholder(42, 42, Color.DarkOrange),
            };
            icon.Triggered += (s, e) => Console.WriteLine("Triggered at " + e.IconBounds);
            icon.OnGetMenuFlags += (s, e) =>
            {
                e.MenuFlags = menuFlags;
                Console.WriteLine("GetMenuFlags answered 0x" + menuFlags.ToString("X"));
            };
            icon.OnRunMenuCommand += (s, e) => Console.WriteLine("RunMenuCommand " + e.CmdId);
            icon.OnShowActionPad += (s, e) =>
            {
                actionPadOpen = true;
                Console.WriteLine("ShowActionPad");
            };
            icon.OnHideActionPad += (s, e) =>
            {
                actionPadOpen = false;
                icon.ActionPadHiding();
                Console.WriteLine("HideActionPad");
            };
            icon.OnIsActionPadOpen += (s, e) => e.Visible = actionPadOpen;
            icon.OnWMMoved += (s, e) => Console.WriteLine("Moved to " + icon.Location);
            // Mono's Show moves and sizes the new window before OnVisibleChanged reads the settings,
            // which the icon would save as the user's move; placing it first keeps the saved bounds.
            icon.UpdateFromSettings();
            icon.Show();

            var form = new Form { Text = "Ink panel", ClientSize = new Size(480, 320), StartPosition = FormStartPosition.Manual, Location = new Point(80, 220) };
            form.Controls.Add(new ExamplePanel { Dock = DockStyle.Fill, BackColor = Color.White, Ink = new Ink() });
            Application.Run(form);
        }

        private static Bitmap Placeholder(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(brush, 1, 1, width - 3, height - 3);
                g.DrawString("AW", SystemFonts.DefaultFont, Brushes.White, width / 2 - 10, height / 2 - 7);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// The ink panel with a two-item context menu on a right tap.
    /// </summary>
    internal class ExamplePanel : InkablePanel
    {
        public override List<Action> GetContextMenu()
        {
            return new List<Action>
            {
                new Action("&Clear ink", (s, e) =>
                {
                    foreach (Stroke stroke in Ink.Strokes.ToList())
                    {
                        LastDeletionBounds = stroke.GetBoundingBox();
                        Ink.DeleteStroke(stroke);
                    }
                    PenMode = StandardPenMode;
                }),
                new Action("&Write again", (s, e) => PenMode = StandardPenMode),
            };
        }
    }
}
