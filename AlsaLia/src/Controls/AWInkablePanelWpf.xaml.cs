/*
 * A WPF user control around an inkCanvas. It can refresh itself from any thread, take background
 * and ink colours given as System.Drawing colours, and clear all strokes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Drawing;
using Color = System.Windows.Media.Color;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace AlsaLia.Controls
{
    /// <summary>
    /// Interaction logic for AWInkablePanelWpf.xaml
    /// </summary>
    public partial class AWInkablePanelWpf : UserControl
    {
        public AWInkablePanelWpf()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On the UI thread it only invalidates the arrangement. From any other thread it calls
        /// itself again through Dispatcher.Invoke, which blocks until the UI thread has run it.
        /// </summary>
        public void SafeRefresh()
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.InvalidateArrange();  
            }
            else
            {

                Action act = delegate { this.SafeRefresh(); };
                this.Dispatcher.Invoke(DispatcherPriority.Normal, act);
            }            
        }

        public void SetBackColor(System.Drawing.Color inkBackgroundColor)
        {
            // Alpha, red, green and blue are copied one to one, so Drawing's (255, 255, 0, 0)
            // becomes the same opaque red in WPF.
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(inkBackgroundColor.A,inkBackgroundColor.R,inkBackgroundColor.G,inkBackgroundColor.B));
            inkCanvas.Background = brush;
        }
        public void SetInkColor(System.Drawing.Color inkColor)
        {
            // Only the default attributes change, so strokes already on the canvas keep their
            // colour.
            inkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromArgb(inkColor.A, inkColor.R, inkColor.G, inkColor.B);
        }
        public void DeleteStrokes() 
        {
            inkCanvas.Strokes.Clear();
        }
    }
}
