// Stand-in for the Windows Tablet PC pen SDK (namespace Microsoft.StylusInput.PluginData): the
// data a RealTimeStylus hands its plugins. Public constructors let a caller send what a pen would.
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Ink;

namespace Microsoft.StylusInput.PluginData
{
    /// <summary>
    /// Packets laid out PacketPropertyCount ints each, in the order of the packet description.
    /// </summary>
    public abstract class StylusDataBase
    {
        readonly int[] data;

        protected StylusDataBase(Stylus stylus, int packetPropertyCount, int[] data)
        {
            Stylus = stylus;
            PacketPropertyCount = packetPropertyCount;
            this.data = data;
        }

        public Stylus Stylus { get; private set; }
        public int PacketPropertyCount { get; private set; }
        public int Count { get { return data.Length; } }
        public int this[int index] { get { return data[index]; } }

        public int[] GetData()
        {
            return (int[])data.Clone();
        }
    }

    public class StylusDownData : StylusDataBase
    {
        public StylusDownData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class PacketsData : StylusDataBase
    {
        public PacketsData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class StylusUpData : StylusDataBase
    {
        public StylusUpData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class InAirPacketsData : StylusDataBase
    {
        public InAirPacketsData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class SystemGestureData
    {
        public SystemGestureData(Stylus stylus, SystemGesture id, Point point)
        {
            Stylus = stylus;
            Id = id;
            Point = point;
        }

        public Stylus Stylus { get; private set; }
        public SystemGesture Id { get; private set; }
        /// <summary>Where the gesture happened, in ink space.</summary>
        public Point Point { get; private set; }
    }

    public class StylusButtonDownData
    {
        public StylusButtonDownData(Stylus stylus, int buttonIndex)
        {
            Stylus = stylus;
            ButtonIndex = buttonIndex;
        }

        public Stylus Stylus { get; private set; }
        public int ButtonIndex { get; private set; }
    }

    public class StylusButtonUpData
    {
        public StylusButtonUpData(Stylus stylus, int buttonIndex)
        {
            Stylus = stylus;
            ButtonIndex = buttonIndex;
        }

        public Stylus Stylus { get; private set; }
        public int ButtonIndex { get; private set; }
    }

    public class StylusInRangeData
    {
        public StylusInRangeData(Stylus stylus) { Stylus = stylus; }
        public Stylus Stylus { get; private set; }
    }

    public class StylusOutOfRangeData
    {
        public StylusOutOfRangeData(Stylus stylus) { Stylus = stylus; }
        public Stylus Stylus { get; private set; }
    }

    public class CustomStylusData
    {
        public CustomStylusData(Guid customDataId, object data)
        {
            CustomDataId = customDataId;
            Data = data;
        }

        public Guid CustomDataId { get; private set; }
        public object Data { get; private set; }
    }

    public class GestureAlternate
    {
        public GestureAlternate(ApplicationGesture id) { Id = id; }
        public ApplicationGesture Id { get; private set; }
    }

    /// <summary>The recognizer's results, best first.</summary>
    public class GestureRecognitionData : List<GestureAlternate>
    {
    }

    /// <summary>
    /// These carry nothing in this stub, whereas the SDK's ErrorData names the failing plugin and
    /// its exception, and its tablet events name the tablet.
    /// </summary>
    public class ErrorData { }
    public class RealTimeStylusEnabledData { }
    public class RealTimeStylusDisabledData { }
    public class TabletAddedData { }
    public class TabletRemovedData { }
}
