using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLALIA.Model
{
    /// <summary>
    /// A function: its name, its return type (empty when it returns nothing), its description and
    /// its parameters.
    /// </summary>
    public class PapyrusFunction
    {
        #region Fields
        private readonly string _description;
        private readonly string _name;
        private readonly List<PapyrusParameter> _parameters;
        private readonly string _returnType;
        #endregion Fields

        #region Constructors
        public PapyrusFunction(string name, string returnType, string description, IEnumerable<PapyrusParameter> parameters)
        {
            _name = name;
            _returnType = returnType ?? String.Empty;
            _description = description;
            _parameters = parameters.ToList();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets name of function
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets return type of function, empty when it returns nothing
        /// </summary>
        public string ReturnType
        {
            get { return _returnType; }
        }

        /// <summary>
        /// Gets description of function
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets parameters of function
        /// </summary>
        public List<PapyrusParameter> Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets/sets start offset of the declaration in its file
        /// </summary>
        public int StartOffset { get; set; }

        /// <summary>
        /// Gets the declaration line, e.g. "int Function Add(int a, int b = 1)"
        /// </summary>
        public string Signature
        {
            get
            {
                return String.Format("{0}Function {1}({2})",
                    String.IsNullOrEmpty(_returnType) ? String.Empty : _returnType + " ",
                    _name, String.Join(", ", _parameters));
            }
        }
        #endregion Properties

        public override string ToString()
        {
            return _name;
        }
    }
}
