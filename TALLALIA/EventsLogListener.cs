using System;
using System.Diagnostics;

namespace TALLALIA
{
	public class EventsLogListener : TraceListener
	{
		#region Constructors

		/// <summary>
		/// Registers itself once with Trace; Debug writes to the same listener collection, so
		/// lines from either source reach subscribers once.
		/// </summary>
		public EventsLogListener()
		{
			Trace.Listeners.Add(this);
		}

		#endregion

		#region Events

		public event EventHandler TraceMessageEmited;
		public void OnTraceMessageEmited(string value)
		{
			if (TraceMessageEmited != null)
				TraceMessageEmited(this, new StringEventArgs(value));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Partial writes are dropped. Only WriteLine raises the event.
		/// </summary>
		public override void Write(string message)
		{
		}

		public override void WriteLine(string message)
		{
			OnTraceMessageEmited(message);
		}

		#endregion
	}
}
