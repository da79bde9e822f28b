using System;

namespace TALLALIA.Model
{
    /// <summary>
    /// One parameter of an event or a function: its type, its name and its default value (empty
    /// when it has none).
    /// </summary>
    public class PapyrusParameter
    {
        #region Fields
        private readonly string _defaultValue;
        private readonly string _name;
        private readonly string _type;
        #endregion Fields

        #region Constructors
        public PapyrusParameter(string name, string type, string defaultValue)
        {
            _name = name;
            _type = type;
            _defaultValue = defaultValue ?? String.Empty;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets name of parameter
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets type of parameter
        /// </summary>
        public string Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets default value of parameter, empty when it has none
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
        }
        #endregion Properties

        /// <summary>
        /// The parameter as it is declared, e.g. "float afDelay = 0.0".
        /// </summary>
        public override string ToString()
        {
            return String.IsNullOrEmpty(_defaultValue)
                ? String.Format("{0} {1}", _type, _name)
                : String.Format("{0} {1} = {2}", _type, _name, _defaultValue);
        }
    }
}
