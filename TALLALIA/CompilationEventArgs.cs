/*
 * Carries a RawCompilationResult to handlers of a compilation event. The result is fixed at
 * construction because its setter is private.
 */
using System;

namespace TALLALIA
{
	public class CompilationEventArgs : EventArgs
	{
		#region Constructors

		public CompilationEventArgs(RawCompilationResult cr)
		{
			Result = cr;
		}

		#endregion

		#region Properties

		private RawCompilationResult result;
		public RawCompilationResult Result
		{
			get { return result; }
			private set { result = value; }
		}

		#endregion
	}
}
