using System;
using System.Reflection;

namespace TALLALIA.Helpers
{
    /// <summary>
    /// Helpers for detaching handlers from events.
    /// </summary>
    internal static class EventsHelper
    {
        /// <summary>
        ///     Work only when no arguments are given to the delegate.
        ///     Clears the event from all subscribed handlers. A delegate can't change, so the
        ///     caller's variable is given by ref and left without handlers.
        /// </summary>
        public static void ClearEvents(ref Delegate item)
        {
            // If object have no event => do nothing.
            if (item == null)
                return;

            // Copy existing handlers to a delegate array.
            var existingHandlers = item.GetInvocationList();
            foreach (var existingHandler in existingHandlers)
            {
                // Remove the existing handler
                item = Delegate.RemoveAll(item, existingHandler);
            }
        }

        /// <summary>
        /// Work only when no arguments are given to the delegate.
        /// Clears all the events from all subscribed handlers
        /// </summary>
        public static void ClearEvents(params Delegate[] items)
        {
            // Null entries are skipped by the single-delegate overload, which clears each entry.
            for (int i = 0; i < items.Length; i++)
            {
                ClearEvents(ref items[i]);
            }
        }

        /// <summary>
        /// Takes objects and looks up their public events by reflection on the runtime type, then
        /// empties the field that holds each event's handlers.
        /// </summary>
        public static void ClearEvents(params object[] items)
        {
            // Traverse all objects given
            foreach (var item in items)
            {
                // Get all events of current object
                var events = item.GetType().GetEvents();

                foreach (var eventInfo in events)
                {
                    var field = eventInfo.DeclaringType.GetField(eventInfo.Name, BindingFlags.Instance | BindingFlags.NonPublic);
                    if (field != null)
                        field.SetValue(item, null);
                }
            }
        }
    }
}
