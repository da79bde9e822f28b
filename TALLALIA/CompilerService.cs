namespace TALLALIA
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.Remoting.Messaging;
	using System.Text;

	using TALLALIA.Design;
	using TALLALIA.Properties;
	using System.IO;

	/// <summary>
	/// Runs the external compiler. Arguments is a template in which %INPUT%, %OUTPUT%, %SCRIPTNAME%
	/// and %FLAGS% are replaced on every run.
	/// </summary>
	public class CompilerService : Singleton<CompilerService>, INotifyPropertyChanged
	{
		#region Private Fields

		private string _arguments;

		#endregion Private Fields

		#region Public Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Public Events

		#region Public Methods

		public void SaveCompilationArguments()
		{
			// Sets the in-memory setting only. It reaches disk only when Settings.Default.Save
			// runs.
			Settings.Default["CustomCompilationCommand"] = _arguments;
		}

		/// <summary>
		/// Triggered when the compiler is trying to notify me something
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void evt_CompilerErrorEventHandlerTypeHandler( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Triggered when the compiler need to notify me something
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void evt_CompilerNotifyEventHandlerTypeHandler( object sender, EventArgs e )
		{
		}

		public event EventHandler CompilationFinished;

		#endregion Public Events

		#region Public Override Methods

		public override void Initialize()
		{
			// A saved custom command takes precedence over the default command.
			this.LoadArgumentsFromSettings(false);
		}

		#endregion Public Override Methods

		#region Public Properties

		public string CompilerPath => Path.Combine(Core.Instance.GamePath, "Papyrus Compiler");

		public string CompilerExecutable => Path.Combine(CompilerPath, Settings.Default.PapyrusCompilerExecutable);

		public string Arguments
		{
			get
			{
				return this._arguments;
			}
			set
			{
				// The value must not be null. Surrounding whitespace is trimmed before listeners
				// are notified.
				this._arguments = value.Trim();
				// Copied to a local so an unsubscribe between the check and the call cannot leave
				// a null handler.
				PropertyChangedEventHandler handler = this.PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs("Arguments"));
				}
			}
		}

		#endregion Public Properties

		#region Nested Types

		private delegate RawCompilationResult CompileMethodCaller(string scriptName, bool isCustomFile);

		#endregion Nested Types

		#region Public Methods

		public void CompileAsync(string scriptName)
		{
			var caller = new CompileMethodCaller(this.Compile);
			// Compile runs on a thread-pool thread. CompileAsyncEnd, and therefore
			// CompilationFinished, also runs there, so handlers must marshal to the UI dispatcher.
			caller.BeginInvoke(scriptName, false, this.CompileAsyncEnd, null);
		}

		public void CompileAsync(string scriptName, bool isCustomFile)
		{
			var caller = new CompileMethodCaller(this.Compile);
			caller.BeginInvoke(scriptName, isCustomFile, this.CompileAsyncEnd, null);
		}

		#endregion Public Methods

		#region Private Methods

		private void CompileAsyncEnd(IAsyncResult ias)
		{
			var result = (AsyncResult)(ias);
			var caller = (CompileMethodCaller)(result.AsyncDelegate);
			// EndInvoke completes the call and rethrows any exception thrown by Compile. Thrown on
			// this pool thread it would end the program, so it goes to the trace instead.
			RawCompilationResult compilerResult;
			try
			{
				compilerResult = caller.EndInvoke(result);
			}
			catch (Exception exception)
			{
				Trace.TraceError("Compilation failed ! " + exception.Message);
				return;
			}

			this.OnCompilationFinished(new CompilationEventArgs(compilerResult));
		}

		private static string StripQuotes(string value)
		{
			// Removes every double quote, so placeholders can be quoted in the template without
			// doubling the quotes. Null passes through unchanged.
			return value?.Replace("\"", string.Empty);
		}

		public RawCompilationResult Compile(string scriptName, bool isCustomFile)
		{
			// Log the task
			Trace.TraceInformation("Compilation started !");
			Debug.Indent();
			Debug.WriteLine("Script : " + scriptName);
			Debug.WriteLine("Is Custom script : " + isCustomFile);

			// Prepare inputs
			string inputPath;
			string outputPath;

			// A standard script is read from Data\Scripts\Source and written to Data\Scripts.
			if (!isCustomFile) {
				// Set the output path
				outputPath = Path.Combine(Core.Instance.GamePath, "Data", "Scripts");

				// Set the input path
				inputPath = Path.Combine(outputPath, "Source");
			}
			else {
				// Set the input path
				inputPath = Path.Combine(Core.Instance.GamePath, "Data", "Scripts", "Source");

				// Set the output path
				outputPath = Path.GetDirectoryName(scriptName);

				// A custom file is written next to itself, and its folder joins the input list.
				// Example: "G\Data\Scripts\Source;D:\mods".
				inputPath = inputPath + ";" + outputPath;
			}

			// Trace path in/out
			Debug.WriteLine("Input : " + inputPath);
			Debug.WriteLine("Output : " + outputPath);

			// Prepare log
			StringBuilder compileLog = new StringBuilder();

			// Prepare to call the compiler
			var psi = new ProcessStartInfo( CompilerExecutable, this._arguments.Trim() );
			// Example: "-i=%INPUT%" becomes "-i=G\Data\Scripts\Source".
			psi.Arguments = psi.Arguments.Replace("%INPUT%", StripQuotes(inputPath))
										 .Replace("%OUTPUT%", StripQuotes(outputPath))
										 .Replace("%SCRIPTNAME%", StripQuotes(!isCustomFile ? scriptName : Path.GetFileNameWithoutExtension(scriptName)))
										 .Replace("%FLAGS%",  StripQuotes(Path.Combine(Core.Instance.DataPath, "Scripts", "Source", "TESV_Papyrus_Flags") + ".flg"));
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.CreateNoWindow = true;
			// Redirecting the output streams requires UseShellExecute to be false.
			psi.UseShellExecute = false;
			Debug.WriteLine("Compilation command : {0} {1}", psi.FileName, psi.Arguments);

			// Call the compiler
			string output;
			using (Process compilerProcess = new Process())
			{
				compilerProcess.StartInfo = psi;
				compilerProcess.Start();
				// Standard output is read meanwhile, so a compiler that fills its pipe before
				// closing standard error does not wait on it forever.
				var outputReading = compilerProcess.StandardOutput.ReadToEndAsync();

				// Extract log
				while(!compilerProcess.StandardError.EndOfStream)
				{
					// Standard error is collected line by line as the log.
					compileLog.AppendLine(compilerProcess.StandardError.ReadLine());
				}

				// Extract output
				output = outputReading.Result;
			}

			// Log output
			Debug.WriteLine("Compilation output :");

			// End the task
			Trace.TraceInformation("Compilation finished !");

			// Return the compiler result
			return new RawCompilationResult(scriptName, psi.Arguments, compileLog.ToString(), output);
		}

		/// <summary>
		/// When forceDefault is true, the saved custom command is ignored. A missing or empty
		/// custom command also falls back to the default.
		/// </summary>
		public void LoadArgumentsFromSettings(bool forceDefault)
		{
			if(!forceDefault) {
				string customCompileCommand = Settings.Default["CustomCompilationCommand"] as string;
				this.Arguments = string.IsNullOrEmpty(customCompileCommand) ? Settings.Default.PapyrusCompilationCommand : customCompileCommand;
			}
			else
				this.Arguments = Settings.Default.PapyrusCompilationCommand;
		}

		protected void OnCompilationFinished(EventArgs e)
		{
			EventHandler handler = this.CompilationFinished;
			if(handler != null)
			{
				handler(this, e);
			}
		}
		#endregion Private Methods
	}
}
