/*
 * Holds four strings from one compilation: the script name, the arguments, the output and the raw
 * message.
 */
namespace TALLALIA
{
    public class RawCompilationResult
    {
        /// <summary>
        /// The properties have private setters and are set only here, so a result cannot change
        /// after it is built.
        /// </summary>
        public RawCompilationResult(string scriptName, string arguments, string output, string rawMessage)
        {
            ScriptName = scriptName;
            Arguments = arguments;
            Output = output;
            RawMessage = rawMessage;
        }

        public string RawMessage
        {
            get; private set;
        }

        public string ScriptName
        {
            get; private set;
        }

        public string Arguments
        {
            get; private set;
        }

        public string Output
        {
            get; private set;
        }
    } // end class
} // end namespace
