/*
 * A group box of four radio buttons that reads and writes a StiDockLocation. Its Caption is the
 * group box title.
 */
using System.Windows.Forms;

namespace AlsaLia.Controls
{
    public partial class DockLocationSelector : UserControl
    {
        public DockLocationSelector()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get { return this.groupBox1.Text; }
            set { this.groupBox1.Text = value; }
        }

        public StiDockLocation DockLocation
        {
            // Only Left and Right are checked for, so with Taskbar selected, or nothing selected,
            // the value reads as Floating.
            get
            {
                if (this.rbLeft.Checked)
                {
                    return StiDockLocation.Left;
                }
                else if (this.rbRight.Checked)
                {
                    return StiDockLocation.Right;
                }
                else
                {
                    return StiDockLocation.Floating;
                }
            }
            set
            {
                switch (value)
                {
                    case StiDockLocation.Left:
                        this.rbLeft.Checked = true;
                        break;
                    case StiDockLocation.Right:
                        this.rbRight.Checked = true;
                        break;
                    // Any value other than Left or Right selects the Floating button.
                    default:
                        this.rbFloating.Checked = true;
                        break;
                }
            }
        }
    }
}
