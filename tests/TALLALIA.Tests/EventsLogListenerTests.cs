/*
 * Checks that a new EventsLogListener hears Trace: each WriteLine raises TraceMessageEmited with
 * that line's text, and finally removes the listener so later traces don't reach it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace TALLALIA.Tests
{
    public class EventsLogListenerTests
    {
        [Fact]
        public void TracedLinesReachTraceMessageEmitedAndWriteAloneRaisesNothing()
        {
            var listener = new EventsLogListener();
            var lines = new List<string>();
            listener.TraceMessageEmited += (sender, e) => lines.Add(((StringEventArgs)e).Value);
            try
            {
                Trace.Write("partial");
                Trace.WriteLine("first");
                Trace.WriteLine("second");

                // The Write before is dropped, not joined onto first.
                Assert.Equal(new[] { "first", "second" }, lines);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
