/*
 * Carries one string to event handlers, as EventsLogListener does with each traced line. The value
 * is set only by the constructor.
 */
using System;

namespace TALLALIA
{
	public class StringEventArgs : EventArgs
	{
		#region Constructors

		public StringEventArgs(string value)
		{
			Value = value;
		}

		#endregion

		#region Properties

		private string value;
		public string Value
		{
			get { return value; }
			private set { this.value = value; }
		}

		#endregion
	}
}
