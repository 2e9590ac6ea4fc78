/*
 * Hosts a RealTimeStylus on a WinForms control so pen and mouse input can ink, erase, highlight
 * and trigger gestures over an Ink object that the owner assigns. Packets reach the sync plugins
 * in order: the gesture recognizer, this panel, InkUpdater, then DynamicRenderer. This panel
 * records the stylus position and button state and derives PenMode and the cursor from them.
 * Recognized gestures and system gestures go to virtual hooks that subclasses override. Input
 * stays off until Ink is set, and repainting draws Ink.Strokes through the shared Renderer, whose
 * object and view transforms also convert stored stylus points on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Ink;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using AlsaLia.Common;
using AlsaLia.Common.Menus;
using AlsaLia.Common.Stylus;
using Action = AlsaLia.Common.Menus.Action;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

namespace AlsaLia.Controls
{
    public class InkablePanel : UserControl, IStylusSyncPlugin
    {
        public int MinimumGestureSize = 300;
        public int MinimumStrokeSize = 150;
        /// <summary>
        /// Raw stylus distance that MaximumDotSeperationVirtual converts through the inverted
        /// renderer transforms.
        /// </summary>
        public int MaximumDotSeperationScreen = 600;

        /// <summary>
        /// Converts the distance by inverting the object and view transforms and composing them.
        /// TransformVectors ignores translation, so only scale and rotation count. For example,
        /// with a view scale of 2 and an identity object transform, 600 becomes 300.
        /// </summary>
        public int MaximumDotSeperationVirtual
        {
            get
            {
                Matrix o = new Matrix(); Matrix v = new Matrix();
                Renderer.GetObjectTransform(ref o); Renderer.GetViewTransform(ref v);
                o.Invert(); v.Invert(); o.Multiply(v);

                Point[] p = {new Point(MaximumDotSeperationScreen, 0)};
                o.TransformVectors(p);
                return p[0].X;
            }
        }

        /// <summary>
        /// Set by StylusInRange and StylusOutOfRange, and stays false while the mouse is the active
        /// stylus.
        /// </summary>
        public bool IsStylusInRange;
        /// <summary>
        /// Shared by painting, coordinate conversion and deletion invalidation, so a transform
        /// change affects all three together.
        /// </summary>
        public Renderer Renderer = new Renderer();
        /// <summary>
        /// Stroke that a later gesture or tap deletes; the gesture handler clears it before
        /// deleting so one stroke is not deleted twice.
        /// </summary>
        public Stroke LastStroke;
        /// <summary>
        /// Ink-space bounds of the stroke being deleted. It is written just before DeleteStroke so
        /// Ink_InkDeleted can invalidate the right screen area.
        /// </summary>
        public Rectangle LastDeletionBounds = Rectangle.Empty;
        public bool MouseInWindow = true;

        private PenModes _PenMode = PenModes.Writing;
        /// <summary>
        /// UpdatePenMode falls back to this mode when no barrel button is held and the pen is not
        /// inverted.
        /// </summary>
        protected PenModes StandardPenMode = PenModes.Writing;
        /// <summary>
        /// Mode used while the pen is inverted, when no button name is set.
        /// </summary>
        protected PenModes InvertedPenMode = PenModes.Erasing;
        /// <summary>
        /// Raw packet coordinates; the public properties convert them to view space on every read.
        /// </summary>
        protected Point _StylusDownLocation = new Point();
        protected Point _StylusLocation = new Point();
        
        public InkablePanel()
        {
            InitializeComponent();
            // True when at least one handwriting recognizer is installed.
            RecognizersAvailable = new Recognizers().Count != 0;
            // The second argument routes mouse input through the stylus as well, which is why
            // StylusInRange has to tell the mouse apart from a pen.
            RealTimeStylus = new RealTimeStylus(this, true);
            RealTimeStylus.SetDesiredPacketDescription(new[]
            {
                PacketProperty.X, PacketProperty.Y,
                PacketProperty.NormalPressure,
                PacketProperty.PacketStatus
            });
            // If creating or adding the recognizer throws, the error is swallowed and the panel
            // runs without gesture data. The recognizer is enabled at the end only when it was
            // created.
            GestureRecognizer gestureRecognizer = null;
            try
            {
                gestureRecognizer = new GestureRecognizer();
                gestureRecognizer.EnableGestures(new[] {ApplicationGesture.AllGestures});
                // Sync plugins are called in the order they were added, so the recognizer runs
                // ahead of this panel, InkUpdater and DynamicRenderer.
                RealTimeStylus.SyncPluginCollection.Add(gestureRecognizer);
            }
            catch
            {
            }
            RealTimeStylus.SyncPluginCollection.Add(this);
            InkUpdater = new InkUpdater(this);
            RealTimeStylus.SyncPluginCollection.Add(InkUpdater);
            DynamicRenderer = new DynamicRenderer(this);
            RealTimeStylus.SyncPluginCollection.Add(DynamicRenderer);
            DynamicRenderer.Enabled = true;
            if (gestureRecognizer != null) gestureRecognizer.Enabled = true;
        }

        /// <summary>
        /// With the default of false, every recognized gesture passes the filter in
        /// CustomStylusDataAdded. When true, gestures other than taps need Highlighting mode,
        /// meaning a barrel button is held.
        /// </summary>
        public virtual bool RequirePenButtonForGestures
        {
            get
            {
                return false;
            }
        }

        public DynamicRenderer DynamicRenderer;

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The stylus is disabled and DynamicRenderer disposed on both the dispose path and the
            // finalizer path, before the base class cleans up.
            RealTimeStylus.Enabled = false;
            DynamicRenderer.Dispose();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        public bool RecognizersAvailable;

        /// <summary>
        /// Subclasses override this value; nothing in this class reads it.
        /// </summary>
        public virtual int EraserRadius
        {
            get
            {
                return 500;
            }
        }

        #region Ink related
        private Ink _Ink;
        public RealTimeStylus RealTimeStylus;
        public Ink Ink
        {
            get
            {
                return _Ink;
            }
            // The stylus stays disabled until a non-null Ink is assigned. Each non-null assignment
            // subscribes the handlers again, so assigning the same Ink twice makes each handler
            // run twice per event.
            set
            {
                _Ink = value;
                if (_Ink != null)
                {
                    RealTimeStylus.Enabled = true;
                    Ink.InkAdded += Ink_InkAdded;
                    Ink.InkDeleted += Ink_InkDeleted;
                }
            }
        }

        protected delegate void delInvalidate(System.Drawing.Rectangle r);
        private delegate void delSetCursor(Cursor cur);

        /// <summary>
        /// Stylus plugins run off the UI thread, so the call is marshalled with Invoke before the
        /// Cursor property is touched.
        /// </summary>
        protected void SetCursor(Cursor cur)
        {
            if (InvokeRequired)
            {
                Invoke(new delSetCursor(SetCursor), new object[] { cur });
                return;
            }
            // A non-null cursor overrides the mode mapping. With null, Ignore and Editing give a
            // cross, Formatting gives a hand, and the other listed modes give the default arrow. A
            // mode not listed leaves the cursor unchanged.
            if (cur != null)
            {
                Cursor = cur;
            } else
            if (_PenMode == PenModes.Ignore)
            {
                Cursor = Cursors.Cross;
            } else
            if (_PenMode == PenModes.Selecting)
            {
                Cursor = Cursors.Default;
            } else
            if (_PenMode == PenModes.Highlighting)
            {
                Cursor = Cursors.Default;
            } else
            if (_PenMode == PenModes.Editing)
            {
                Cursor = Cursors.Cross;
            } else
            if (_PenMode == PenModes.Formatting)
            {
                Cursor = Cursors.Hand;
            }
            else if (_PenMode == PenModes.Default)
            {
                Cursor = Cursors.Default;
            }
            else if (_PenMode == PenModes.Writing)
            {
                Cursor = Cursors.Default;
            }
            else if (_PenMode == PenModes.Erasing)
            {
                Cursor = Cursors.Default;
            }
        }
        #endregion
        public PenModes PenMode
        {
            get
            {
                return _PenMode;
            }
            set
            {
                // Acts only on a real change, so repeated in-air packets that reassign the same
                // mode do not cause a cross-thread Invoke each time.
                if (_PenMode != value)
                {
                    _PenMode = value;
                    SetCursor(null);
                }
            }
        }

        public bool StylusInverted
        {
            get
            {
                return _StylusInverted;
            }
            set
            {
                if (_StylusInverted != value)
                {
                    _StylusInverted = value;
                    UpdatePenMode();
                }
            }
        }
        bool _StylusInverted = false;

        public string StylusButtonState
        {
            get
            {
                return _StylusButtonState;
            }
            set
            {
                if (_StylusButtonState != value)
                {
                    _StylusButtonState = value;
                    UpdatePenMode();
                }
            }
        }
        string _StylusButtonState = null;



        /// <summary>
        /// A held non-tip button always wins and gives Highlighting. Otherwise an inverted pen
        /// gives InvertedPenMode, and any other case gives StandardPenMode.
        /// </summary>
        public virtual void UpdatePenMode()
        {
            if (StylusButtonState != null)
            {
                PenMode = PenModes.Highlighting;
            } else
            if (StylusInverted)
            {
                PenMode = InvertedPenMode;
            } else
            {
                PenMode = StandardPenMode;
            }
        }
        public Point StylusDownLocation
        {
            get
            {
                // Inverts the object and view transforms and composes them, then maps the stored
                // raw point, translation included, into view coordinates.
                Matrix o = new Matrix(); Matrix v = new Matrix();
                Renderer.GetObjectTransform(ref o); Renderer.GetViewTransform(ref v);
                o.Invert(); v.Invert(); o.Multiply(v);

                Point[] p = { _StylusDownLocation };
                o.TransformPoints(p);
                return p[0];
            }
            set
            {
                _StylusDownLocation = value;
            }
        }

        public Point StylusLocation
        {
            get
            {
                // Same conversion as StylusDownLocation, applied to the latest packet position.
                Matrix o = new Matrix(); Matrix v = new Matrix();
                Renderer.GetObjectTransform(ref o); Renderer.GetViewTransform(ref v);
                o.Invert(); v.Invert(); o.Multiply(v);

                Point[] p = { _StylusLocation };
                o.TransformPoints(p);
                return p[0];
            }
            set
            {
                _StylusLocation = value;
            }
        }

        #region Events, Overrides, and Handlers
        /// <summary>
        /// Raised by Ink.DeleteStroke from the gesture handler. Each deleted id invalidates the
        /// same area, taken from LastDeletionBounds.
        /// </summary>
        void Ink_InkDeleted(object sender, StrokesEventArgs e)
        {
            using (var gfx = CreateGraphics())
            {

                foreach (int id in e.StrokeIds)
                {
                    var rect = LastDeletionBounds;

                    var arr = new[] {rect.Location, new Point(rect.Right, rect.Bottom)};
                    // Converts both corners from ink space to pixels and rebuilds the size from
                    // them. The area is then grown by 10 pixels on each side so the stroke edges
                    // are repainted.
                    Renderer.InkSpaceToPixel(gfx, ref arr);
                    rect.Location = arr[0];
                    rect.Width = arr[1].X - rect.Left;
                    rect.Height = arr[1].Y - rect.Top;
                    rect.Inflate(10, 10);

                    // Invalidation is marshalled to the UI thread with Invoke.
                    Invoke(new delInvalidate(Invalidate), new object[] {rect});

                }
            }
        }

        void Ink_InkAdded(object sender, StrokesEventArgs e)
        {
        }

        public virtual void OnStylusDown(int x, int y, int buttonState)
        {
        }
        public virtual void OnStylusUp(int x, int y, int buttonState)
        {
        }
        public virtual bool OnGesture(ApplicationGesture gesture)
        {
            return false;
        }
        public virtual List<Action> GetContextMenu()
        {
            return new List<Action>();
        }

        public void ShowContextMenu(Int32 x, Int32 y)
        {
            try
            {


                // The base GetContextMenu returns an empty list, so the base panel never shows a
                // menu. Any exception while building or showing the menu is caught and discarded
                // here.
                List<Action> items = GetContextMenu();
                if (items.Count == 0)
                    return;

                if (items.Count > 0)
                    ModelessMenu.Root.Show(items, x, y);

            } catch(Exception ex) {}
        }

        public delegate void delSystemGesture(SystemGestureData data);

        protected virtual void OnStylusDoubleTap(SystemGestureData data)
        {
            if (InvokeRequired)
            {
                Invoke(new delSystemGesture(OnStylusDoubleTap), new object[] { data });
                return;
            }
        }

        protected virtual void OnBeforeContextMenu(Point pt)
        {
        }

        protected virtual void OnStylusRightTap(SystemGestureData data)
        {
            if (InvokeRequired)
            {
                Invoke(new delSystemGesture(OnStylusRightTap), new object[] { data });
                return;
            }
            // The hook gets the tap point divided by 26, but the menu opens at the current screen
            // mouse position rather than at that point.
            OnBeforeContextMenu(new Point(data.Point.X / 26, data.Point.Y / 26));
            ShowContextMenu(Control.MousePosition.X, Control.MousePosition.Y);
        }

        protected virtual void OnStylusLeftTap(SystemGestureData data)
        {
            if (InvokeRequired)
            {
                Invoke(new delSystemGesture(OnStylusLeftTap), new object[] { data });
                return;
            }
        }
        protected virtual void OnContextMenuClosed()
        {
        }


        #endregion
        /// <summary>
        /// The default of false means the base panel never runs OnGesture. The only gesture
        /// deletion left is a Tap right after a RightTap.
        /// </summary>
        public virtual bool IsValidGesture(ApplicationGesture ag)
        {
            return false;
        }

        #region Painting
        /// <summary>
        /// Draws every stroke in Ink through Renderer, so the current transforms apply; nothing is
        /// drawn while Ink is null.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Ink!=null)
            Renderer.Draw(e.Graphics, Ink.Strokes);
        }

        #endregion

        


        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        public InkUpdater InkUpdater;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Something";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "Something Else";
            // 
            // InkablePanel
            // 
            this.Name = "InkablePanel";

        }

        /// <summary>
        /// Written by SystemGesture before dispatch and read by CustomStylusDataAdded to spot a Tap
        /// that follows a RightTap.
        /// </summary>
        private SystemGesture LastSystemGesture;

        #region IStylusSyncPlugin Members

        /// <summary>
        /// Only the top alternate is used. A Tap following a RightTap deletes the last stroke and
        /// returns without calling OnGesture. If no stroke is pending, nothing happens.
        /// </summary>
        public virtual void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data)
        {
            if (data.CustomDataId == GestureRecognizer.GestureRecognitionDataGuid)
            {
                var gestureData = data.Data as GestureRecognitionData;
                if (gestureData != null && gestureData.Count > 0)
                {
                    GestureAlternate gesture = gestureData[0];
                    if (gesture.Id != ApplicationGesture.NoGesture)
                    {
                        if (PenMode == PenModes.Highlighting || !RequirePenButtonForGestures ||
                            gesture.Id == ApplicationGesture.DoubleTap ||
                            gesture.Id == ApplicationGesture.Tap)
                        {
                            if (gesture.Id == ApplicationGesture.Tap &&
                            LastSystemGesture == Microsoft.Ink.SystemGesture.RightTap)
                            {
                                var stroke = LastStroke;
                                if (stroke != null)
                                {
                                    LastStroke = null;
                                    LastDeletionBounds = stroke.GetBoundingBox();
                                    Ink.DeleteStroke(stroke);
                                    return;
                                }
                            }
                            else if (IsValidGesture(gesture.Id))
                            {
                                // For a valid gesture, the stroke that drew it is removed before
                                // OnGesture runs. The bounds are saved first so the delete handler
                                // can repaint that area.
                                var stroke = LastStroke;
                                if (stroke != null)
                                {
                                    LastStroke = null;
                                    LastDeletionBounds = stroke.GetBoundingBox();
                                    Ink.DeleteStroke(stroke);
                                }

                                OnGesture(gesture.Id);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the notifications the chain delivers to this panel. The in-air, packet, button and
        /// system-gesture entries drive PenMode and position tracking.
        /// </summary>
        public virtual DataInterestMask DataInterest
        {
            get {return DataInterestMask.InAirPackets|DataInterestMask.Packets|
            DataInterestMask.StylusButtonDown|DataInterestMask.StylusButtonUp|DataInterestMask.StylusDown|
            DataInterestMask.StylusInRange|DataInterestMask.StylusOutOfRange|DataInterestMask.StylusUp|DataInterestMask.SystemGesture|
            DataInterestMask.CustomStylusDataAdded; }
        }

        public virtual void Error(RealTimeStylus sender, ErrorData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void InAirPackets(RealTimeStylus sender, InAirPacketsData data)
        {
            // Data holds PacketPropertyCount values per packet, one packet after another. For
            // example, three packets of four values make 12 entries, so last is 8, X is at 8 and Y
            // at 9.
            var parameters = data.GetData();
            // The last packet of the notification is the newest.
            int last = parameters.Length - data.PacketPropertyCount;
            StylusLocation = new Point(parameters[last], parameters[last + 1]);
            StylusInverted = data.Stylus.Inverted;
            // The last packet property is PacketStatus. Bit 8 is tested as the barrel-button flag,
            // which forces Highlighting even when no StylusButtonDown has set a button state;
            // once the flag is gone, Highlighting follows the button and inverted state again.
            if ((parameters[parameters.Length - 1] & 8) == 8)
            {
                PenMode = PenModes.Highlighting;
            }
            else if (PenMode == PenModes.Highlighting)
            {
                UpdatePenMode();
            }
        }

        public virtual void Packets(RealTimeStylus sender, PacketsData data)
        {
            var parameters = data.GetData();
            // Keeps only the newest packet's position, using the same offset arithmetic as
            // InAirPackets.
            int last = parameters.Length - data.PacketPropertyCount;
            StylusLocation = new Point(parameters[last], parameters[last + 1]);
        }

        public virtual void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data)
        {
        }

        public virtual void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data)
        {
        }

        public virtual void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data)
        {
            // The tip switch is left out, so touching the surface never counts as a held button.
            // UpdatePenMode still runs for the tip, which reapplies the current state.
            string name = data.Stylus.Buttons.GetName(data.ButtonIndex);
            if (name.ToLower() != "tip switch")
            {
                StylusButtonState = name;
            }
            UpdatePenMode();
        }

        public virtual void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data)
        {
            string name = data.Stylus.Buttons.GetName(data.ButtonIndex);
            // Only a non-tip button release clears the state, so lifting the tip keeps
            // Highlighting while a barrel button is still reported.
            if (name.ToLower() != "tip switch")
            {
                StylusButtonState = null;
                UpdatePenMode();
            }
        }

        public virtual void StylusDown(RealTimeStylus sender, StylusDownData data)
        {
            var parameters = data.GetData();
            // Indexes 0 and 1 are X and Y of the first packet. The hook receives the low four bits
            // of that packet's last property, PacketStatus.
            StylusDownLocation = new Point(parameters[0], parameters[1]);
            StylusLocation = new Point(parameters[0], parameters[1]);
            OnStylusDown(parameters[0], parameters[1], parameters[data.PacketPropertyCount - 1] & 0xf);
            // Transparency is fixed at pen-down for the live stroke: 0 is opaque for Writing, 128
            // is half for Highlighting, and 255 hides the ink for every other mode.
            if (PenMode == PenModes.Writing)
                DynamicRenderer.DrawingAttributes.Transparency = 0;
            else if (PenMode == PenModes.Highlighting)
                DynamicRenderer.DrawingAttributes.Transparency = 128;
            else
                DynamicRenderer.DrawingAttributes.Transparency = 255;
        }

        public virtual void StylusInRange(RealTimeStylus sender, StylusInRangeData data)
        {
            // The mouse reports as a stylus named "Mouse" and is kept out of IsStylusInRange.
            if (data.Stylus.Name=="Mouse")
                IsStylusInRange = false;
            else
                IsStylusInRange = true;
        }

        public virtual void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data)
        {
            IsStylusInRange = false;
        }

        public virtual void StylusUp(RealTimeStylus sender, StylusUpData data)
        {
            var parameters = data.GetData();
            StylusLocation = new Point(parameters[0], parameters[1]);
             // Reports the first packet's position and PacketStatus low bits, the same way
             // StylusDown does.
             OnStylusUp(parameters[0], parameters[1], parameters[data.PacketPropertyCount - 1] & 0xf);
        }

        public virtual void SystemGesture(RealTimeStylus sender, SystemGestureData data)
        {
            // Stored for every system gesture, not just the two handled here. Both handled
            // gestures switch to Default mode before their hook runs.
            LastSystemGesture = data.Id;
            if (data.Id == Microsoft.Ink.SystemGesture.RightTap)
            {
                PenMode = PenModes.Default;
                OnStylusRightTap(data);

            } else
            if (data.Id == Microsoft.Ink.SystemGesture.DoubleTap)
            {
                PenMode = PenModes.Default;
                OnStylusDoubleTap(data);
            }
                
        }

        public virtual void TabletAdded(RealTimeStylus sender, TabletAddedData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void TabletRemoved(RealTimeStylus sender, TabletRemovedData data)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion
    }
}
