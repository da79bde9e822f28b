using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLALIA.Model
{
    /// <summary>
    /// An event: its name, its description and its parameters.
    /// </summary>
    public class PapyrusEvent
    {
        #region Fields
        private readonly string _description;
        private readonly string _name;
        private readonly List<PapyrusParameter> _parameters;
        #endregion Fields

        #region Constructors
        public PapyrusEvent(string name, string description, IEnumerable<PapyrusParameter> parameters)
        {
            _name = name;
            _description = description;
            _parameters = parameters.ToList();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets name of event
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets description of event
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets parameters of event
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
        /// Gets the declaration line, e.g. "Event OnHit(ObjectReference akAggressor, Form akSource)"
        /// </summary>
        public string Signature
        {
            get { return String.Format("Event {0}({1})", _name, String.Join(", ", _parameters)); }
        }
        #endregion Properties

        public override string ToString()
        {
            return _name;
        }
    }
}
