/*
 * Checks both forms of ClearEvents: on an object it detaches every handler of its events, so
 * raising afterwards runs none; on a delegate passed by ref it leaves the variable null.
 */
using System;
using TALLALIA.Helpers;
using Xunit;

namespace TALLALIA.Tests
{
    public class EventsHelperTests
    {
        private class Source
        {
            public event EventHandler Raised;

            public void Raise()
            {
                Raised?.Invoke(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void ClearEventsDetachesEveryHandlerOfAnObjectAndOfADelegate()
        {
            int calls = 0;
            var source = new Source();
            // Two handlers, so the count shows all are gone, not only the last.
            source.Raised += (s, e) => calls++;
            source.Raised += (s, e) => calls++;

            EventsHelper.ClearEvents(source);
            source.Raise();
            Assert.Equal(0, calls);

            Delegate handlers = new EventHandler((s, e) => calls++);
            EventsHelper.ClearEvents(ref handlers);
            Assert.Null(handlers);
        }
    }
}
