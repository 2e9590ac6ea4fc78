/*
 * Checks the event plumbing around the AWControl COM control, using fakes in place of a real
 * control. A fake connection-point container hands the event provider a fake connection point.
 * That point records each advised sink under a rising cookie and each unadvised cookie, so tests
 * can call straight into the sinks and see which handlers run. Other tests build the AxAWControl
 * wrapper without creating its control. They raise every event through the multicaster and check
 * that member calls are refused before the control exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using AWCONTROLLib;
using AxAWCONTROLLib;
using Xunit;

namespace AlsaLia.Tests
{
    public class ControlInteropTests
    {
        /// <summary>
        /// Records advise and unadvise calls. The members no test uses throw NotSupportedException,
        /// so an unexpected call shows up as a test failure.
        /// </summary>
        class FakeConnectionPoint : IConnectionPoint
        {
            /// <summary>
            /// Holds the live sinks by cookie. Unadvise removes the entry, so after a removal only
            /// the remaining handlers' sinks can be fired.
            /// </summary>
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            public readonly List<int> Unadvised = new List<int>();
            /// <summary>
            /// Cookies start at 100 and rise by one per advise, so the smallest key in Sinks
            /// belongs to the earliest advise, which RemovingOneHandlerUnadvisesOnlyItsOwnCookie
            /// relies on.
            /// </summary>
            int next = 100;

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = next++;
                Sinks[pdwCookie] = pUnkSink;
            }

            public void Unadvise(int dwCookie)
            {
                Unadvised.Add(dwCookie);
                Sinks.Remove(dwCookie);
            }

            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        class FakeContainer : IConnectionPointContainer
        {
            public FakeConnectionPoint Point;

            /// <summary>
            /// Hands out the point only once it is set and only for the event interface GUID;
            /// otherwise it throws a COMException, which lets a test make the first add fail and a
            /// later one succeed.
            /// </summary>
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                if (Point == null || riid != typeof(_DAWControlEvents).GUID)
                {
                    throw new COMException("no such connection point", unchecked((int)0x80040200));
                }
                ppCP = Point;
            }

            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Calls each of the nine event methods once, in a fixed order with fixed arguments;
        /// AllEvents holds the text the handlers should record for exactly this order.
        /// </summary>
        static void FireAll(_DAWControlEvents sink)
        {
            sink.LastWord("w");
            sink.LastLine("l");
            sink.LastReplacedWord("rw");
            sink.LastReplacedLine("rl");
            sink.AWExecuted("x");
            sink.CommandTag("t");
            sink.ExecuteCommand("p");
            sink.AWMessage("m", 5);
            sink.Generic("g", 6, 7);
        }

        static readonly string[] AllEvents = { "LastWord w", "LastLine l", "LastReplacedWord rw", "LastReplacedLine rl", "AWExecuted x", "CommandTag t", "ExecuteCommand p", "AWMessage m 5", "Generic g 6 7" };

        /// <summary>
        /// Each += is expected to advise its own sink, so nine handlers give nine cookies. Firing
        /// all nine calls into every sink must still record each event once, so a sink forwards
        /// only the event its handler subscribed to. The ordered comparison also depends on the
        /// sinks being enumerated in advise order.
        /// </summary>
        [Fact]
        public void EachEventHandlerIsAdvisedAndReceivesTheControlsCalls()
        {
            var point = new FakeConnectionPoint();
            _DAWControlEvents_Event events = new _DAWControlEvents_EventProvider(new FakeContainer { Point = point });
            var seen = new List<string>();
            events.LastWord += w => seen.Add("LastWord " + w);
            events.LastLine += l => seen.Add("LastLine " + l);
            events.LastReplacedWord += w => seen.Add("LastReplacedWord " + w);
            events.LastReplacedLine += l => seen.Add("LastReplacedLine " + l);
            events.AWExecuted += x => seen.Add("AWExecuted " + x);
            events.CommandTag += t => seen.Add("CommandTag " + t);
            events.ExecuteCommand += p => seen.Add("ExecuteCommand " + p);
            events.AWMessage += (m, e) => seen.Add("AWMessage " + m + " " + e);
            events.Generic += (g, l, n) => seen.Add("Generic " + g + " " + l + " " + n);

            Assert.Equal(9, point.Sinks.Count);
            foreach (var sink in point.Sinks.Values.ToList())
            {
                FireAll((_DAWControlEvents)sink);
            }

            Assert.Equal(AllEvents, seen);
        }

        /// <summary>
        /// Two handlers on one event get two cookies. Removing the first must unadvise only its
        /// cookie, the smaller one, and leave the second still receiving calls.
        /// </summary>
        [Fact]
        public void RemovingOneHandlerUnadvisesOnlyItsOwnCookie()
        {
            var point = new FakeConnectionPoint();
            _DAWControlEvents_Event events = new _DAWControlEvents_EventProvider(new FakeContainer { Point = point });
            var seen = new List<string>();
            AWCONTROLLib._DAWControlEvents_LastWordEventHandler first = w => seen.Add("first " + w);
            events.LastWord += first;
            events.LastWord += w => seen.Add("second " + w);
            int firstCookie = point.Sinks.Keys.Min();

            events.LastWord -= first;
            foreach (var sink in point.Sinks.Values.ToList())
            {
                ((_DAWControlEvents)sink).LastWord("hi");
            }

            Assert.Equal(new[] { firstCookie }, point.Unadvised);
            Assert.Equal(new[] { "second hi" }, seen);
        }

        /// <summary>
        /// With no point set the container throws, and that COMException is expected to surface
        /// from the += itself. Once a point exists, a new add connects and advises exactly one
        /// sink.
        /// </summary>
        [Fact]
        public void MissingConnectionPointFailsTheAddAndALaterAddConnects()
        {
            var container = new FakeContainer();
            _DAWControlEvents_Event events = new _DAWControlEvents_EventProvider(container);

            Assert.Throws<COMException>(() => events.CommandTag += t => { });

            container.Point = new FakeConnectionPoint();
            events.CommandTag += t => { };
            Assert.Single(container.Point.Sinks);
        }

        /// <summary>
        /// Disposing the provider is expected to unadvise every sink still advised, one per handler
        /// added here.
        /// </summary>
        [Fact]
        public void DisposeUnadvisesEveryHelperLeft()
        {
            var point = new FakeConnectionPoint();
            var provider = new _DAWControlEvents_EventProvider(new FakeContainer { Point = point });
            _DAWControlEvents_Event events = provider;
            events.LastLine += l => { };
            events.Generic += (g, l, n) => { };

            provider.Dispose();

            Assert.Equal(2, point.Unadvised.Count);
        }

        /// <summary>
        /// The multicaster is passed straight to FireAll as an event sink. Each call must raise the
        /// matching wrapper event, with the wrapper as sender and the arguments carried in the
        /// event-args fields.
        /// </summary>
        [Fact]
        public void MulticasterRaisesEachEventOnTheWrapper()
        {
            var wrapper = new AxAWControl();
            var seen = new List<string>();
            object sender = null;
            wrapper.LastWordEvent += (s, e) => { sender = s; seen.Add("LastWord " + e.word); };
            wrapper.LastLineEvent += (s, e) => seen.Add("LastLine " + e.line);
            wrapper.LastReplacedWordEvent += (s, e) => seen.Add("LastReplacedWord " + e.replacedWord);
            wrapper.LastReplacedLineEvent += (s, e) => seen.Add("LastReplacedLine " + e.replacedLine);
            wrapper.AWExecuted += (s, e) => seen.Add("AWExecuted " + e.aWExecuted);
            wrapper.CommandTag += (s, e) => seen.Add("CommandTag " + e.commandTag);
            wrapper.ExecuteCommand += (s, e) => seen.Add("ExecuteCommand " + e.parameter);
            wrapper.AWMessage += (s, e) => seen.Add("AWMessage " + e.message + " " + e.extra);
            wrapper.Generic += (s, e) => seen.Add("Generic " + e.genericString + " " + e.genericLong + " " + e.numEvent);

            FireAll(new AxAWControlEventMulticaster(wrapper));

            Assert.Same(wrapper, sender);
            Assert.Equal(AllEvents, seen);
        }

        /// <summary>
        /// The wrapper is never placed on a form, so its control is never created. A property read,
        /// a property write and a method call are each expected to throw
        /// InvalidActiveXStateException.
        /// </summary>
        [Fact]
        public void WrapperRefusesCallsBeforeTheControlExists()
        {
            var wrapper = new AxAWControl();

            Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.Version);
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.CurrentProfile = "p");
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.RunMenuCommand(1));
        }
    }
}
