using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

namespace AlsaLia.Controls
{
    /// <summary>
    /// A Form subclass with no behaviour of its own. Its constructor sets its title and components
    /// container through InitializeComponent.
    /// </summary>
    public class GlassWindow : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "GlassWindow";
        }


        public GlassWindow()
        {
            InitializeComponent();
        }
    }
}
