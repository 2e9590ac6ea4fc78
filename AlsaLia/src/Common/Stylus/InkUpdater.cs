/*
 * Turns RealTimeStylus callbacks into edits of an InkablePanel's Ink. StylusDown starts a packet
 * list for the stylus in myPackets and Packets appends to it; in Erasing mode, Packets also
 * deletes strokes under each packet at once. StylusUp completes the list and, in Writing or
 * Highlighting mode, creates a stroke and moves it into ink space. Both paths get ink space by
 * inverting the renderer's object and view transforms. A written stroke below the minimum size is
 * kept only when it lands near other ink. A highlighting stroke is deleted straight after
 * creation, and only its bounds are kept in LastDeletionBounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Ink;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlsaLia.Controls;

namespace AlsaLia.Common.Stylus
{
    /// <summary>
    /// Synchronous RealTimeStylus plugin. It buffers raw packets per stylus id from down to up,
    /// erases hit strokes live in Erasing mode, and on pen up builds a stroke in Writing or
    /// Highlighting mode.
    /// </summary>
    public class InkUpdater : IStylusSyncPlugin
    {
        private InkablePanel InkablePanel;
        /// <summary>
        /// Maps a stylus id to an ArrayList of raw packet integers, gathered from pen down to pen
        /// up.
        /// </summary>
        public System.Collections.Hashtable myPackets = new Hashtable();
        public Stroke LastDotStroke = null;

        public InkUpdater(InkablePanel inkablePanel)
        {
            this.InkablePanel = inkablePanel;
        }
        
        #region IStylusSyncPlugin Members

        public void StylusDown(RealTimeStylus sender, StylusDownData data)
        {
            // Removing first drops any list left by a down with no up. Without it, Hashtable.Add
            // would throw on the duplicate key.
            this.myPackets.Remove(data.Stylus.Id);
            
            ArrayList packets = new ArrayList();
            packets.AddRange(data.GetData());
            myPackets.Add(data.Stylus.Id, packets);
        }

        /// <summary>
        /// Relies on StylusDown having already stored a list for this stylus id.
        /// </summary>
        public void Packets(RealTimeStylus sender, PacketsData data)
        {
            ((ArrayList)(myPackets[data.Stylus.Id])).AddRange(data.GetData());
            
            // Erasing follows the pen packet by packet rather than waiting for pen up.
            ErasePackets(sender, data);
        }

        /// <summary>
        /// In Erasing mode every incoming packet erases at once, through the inverse of the
        /// renderer's object and view transforms.
        /// </summary>
        public void ErasePackets(RealTimeStylus sender, PacketsData data)
        {
            if (this.InkablePanel.PenMode == PenModes.Erasing)
            {
                //*** Get Transforms
                Matrix objectPen = new Matrix();
                Matrix penView = new Matrix();
                this.InkablePanel.Renderer.GetObjectTransform(ref objectPen);
                this.InkablePanel.Renderer.GetViewTransform(ref penView);

                //*** Create combined transform
                objectPen.Invert();
                penView.Invert();
                // Matrix.Multiply prepends by default, so points pass through the inverted view
                // transform first and then the inverted object transform. This undoes the
                // renderer's mapping and puts them in the space the strokes are stored in.
                objectPen.Multiply(penView);
                penView.Dispose();

                //*** Walk the packets
                for (int i = 0; i < data.Count; i += data.PacketPropertyCount)
                {
                    //*** Create stylus packet
                    Point ptPacket = new Point(data[i], data[i + 1]);           
                    Point[] pointArray;
                    Point[] vectorArray;
                    Rectangle eraseRect;
                    Strokes hitStrokes;

                    //*** Transform the packet points
                    pointArray = new Point[] { ptPacket };
                    objectPen.TransformPoints(pointArray);
                    // The eraser radius goes through TransformVectors, so only scale and rotation
                    // apply, not translation. A pure scale of 2 turns a radius of 5 into 10.
                    vectorArray = new Point[] { new Point(this.InkablePanel.EraserRadius, this.InkablePanel.EraserRadius) };
                    objectPen.TransformVectors(vectorArray);

                    //*** Create eraser rectangle
                    eraseRect = new Rectangle(pointArray[0], System.Drawing.Size.Empty);
                    // Inflating an empty rectangle at the point gives a box 2r wide and 2r high,
                    // centred on the packet.
                    eraseRect.Inflate(vectorArray[0].X, vectorArray[0].Y);

                    //*** Get stroke collision
                    hitStrokes = this.InkablePanel.Ink.HitTest(eraseRect, 0.001F);

                    //*** Remove them from the ink
                    foreach (Stroke hitStroke in hitStrokes)
                    {
                        // Only the bounds of the last deleted stroke survive, because each hit
                        // overwrites the previous value.
                        this.InkablePanel.LastDeletionBounds = hitStroke.GetBoundingBox();
                        this.InkablePanel.Ink.DeleteStroke(hitStroke);
                    }

                    //*** Clean up
                    hitStrokes.Dispose();
                    hitStrokes = null;
                }
                objectPen.Dispose();                
            }

        }

        public void StylusUp(RealTimeStylus sender, StylusUpData data)
        {
            // A pen up without a matching pen down is ignored.
            if (!myPackets.Contains(data.Stylus.Id))
                return;

            ArrayList packets = (ArrayList)(myPackets[data.Stylus.Id]);            
            // The entry is removed before the mode check, so no list lingers after pen up in any
            // mode.
            myPackets.Remove(data.Stylus.Id);            
            packets.AddRange(data.GetData());

            //*** Analyze the packets for any complete styli
            if ((this.InkablePanel.PenMode == PenModes.Writing) || (this.InkablePanel.PenMode == PenModes.Highlighting))
            {
                // Creating the stroke adds it to the panel's Ink straight away. That is why later
                // branches delete it explicitly when it should not stay.
                Stroke stroke = this.InkablePanel.Ink.CreateStroke((int[])packets.ToArray(typeof(int)), sender.GetTabletPropertyDescriptionCollection(data.Stylus.TabletContextId));
                // Takes a clone of the live renderer's attributes, so later changes to the dynamic
                // renderer do not alter this stroke.
                stroke.DrawingAttributes = this.InkablePanel.DynamicRenderer.DrawingAttributes.Clone();
                // DeviceBounds is measured before the transform and drives the size test.
                // VirtualBounds, taken after, drives the hit test and deletion bounds.
                Rectangle DeviceBounds = stroke.GetBoundingBox();
                
                //*** Get Transforms
                Matrix objectPen = new Matrix();
                Matrix penView = new Matrix();
                this.InkablePanel.Renderer.GetObjectTransform(ref objectPen);
                this.InkablePanel.Renderer.GetViewTransform(ref penView);

                //*** Create combined transform
                objectPen.Invert();
                penView.Invert();
                objectPen.Multiply(penView);
                penView.Dispose();

                //*** Apply Transform
                stroke.Transform(objectPen);
                objectPen.Dispose();
                Rectangle VirtualBounds = stroke.GetBoundingBox();

                if (this.InkablePanel.PenMode == PenModes.Writing)
                {
                    // A stroke counts as a dot when width plus height is below twice the minimum.
                    // With a minimum of 10, a 6 by 8 stroke (14 < 20) is a dot.
                    if (DeviceBounds.Width + DeviceBounds.Height < 2 * this.InkablePanel.MinimumStrokeSize)
                    {                                                
                        // The new stroke is already in the Ink and hits itself, so a count above 1
                        // means at least one other stroke lies within the separation distance of
                        // the dot's centre.
                        Strokes hitStrokes = this.InkablePanel.Ink.HitTest( new Point(VirtualBounds.Left + VirtualBounds.Width/2, VirtualBounds.Top + VirtualBounds.Height/2), this.InkablePanel.MaximumDotSeperationVirtual);
                        
                        if (hitStrokes.Count > 1)
                        {                            
                            this.InkablePanel.LastStroke = stroke;
                        }
                        else
                        {                        
                            this.InkablePanel.LastStroke = null;
                            this.InkablePanel.LastDeletionBounds = VirtualBounds;
                            this.InkablePanel.Ink.DeleteStroke(stroke);
                        }
                    }
                    else
                    {
                        this.InkablePanel.LastStroke = stroke;
                    }
                }
                else if (this.InkablePanel.PenMode == PenModes.Highlighting)
                {
                    // The highlighter stroke is deleted at once. LastDeletionBounds records the
                    // area it covered.
                    this.InkablePanel.LastStroke = null;
                    this.InkablePanel.LastDeletionBounds = VirtualBounds;
                    this.InkablePanel.Ink.DeleteStroke(stroke);
                }
            }
            else
            {
                myPackets.Remove(data.Stylus.Id);
            }
        }

        public void Error(RealTimeStylus sender, ErrorData data) { }

        /// <summary>
        /// The stylus button notifications are requested, but their handlers below do nothing.
        /// </summary>
        public DataInterestMask DataInterest
        {
            get { return DataInterestMask.Error |
                    DataInterestMask.StylusDown |
                    DataInterestMask.Packets |
                    DataInterestMask.StylusUp |
                    DataInterestMask.StylusButtonUp |
                    DataInterestMask.StylusButtonDown; }
        }

        public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data) { }

        public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data) { }
        
        public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data) { }

        public void StylusInRange(RealTimeStylus sender, StylusInRangeData data) { }

        public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data) { }

        public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data) { }

        public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data) { }
    

        public void SystemGesture(RealTimeStylus sender, SystemGestureData data) { }

        public void InAirPackets(RealTimeStylus sender, InAirPacketsData data) { }

        public void TabletAdded(RealTimeStylus sender, TabletAddedData data) { }

        public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data) { }
        #endregion
    }
}
