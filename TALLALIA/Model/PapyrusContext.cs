/*
 * Describes parts of a Papyrus script. Context classes wrap a function or event as an untyped
 * object with a fixed kind name. PapyrusState records a named state's position in the file, a
 * description with its comment marker removed, an auto flag, and lists of the state's functions
 * and events. State equality and hashing look only at the name, ignoring case.
 */
using TALLALIA.Collections;
using System;
using System.Collections.Generic;

namespace TALLALIA.Model
{
    /// <summary>
    /// Holds the wrapped object untyped. Each subclass supplies a constant Name for its kind.
    /// </summary>
    public abstract class PapyrusContext
    {
        private readonly object _object;
        public abstract string Name { get; }
        public PapyrusContext(object @object)
        {
            _object = @object;
        }
        public object Object
        {
            get { return _object; }
        }
    }

    public class FunctionContext : PapyrusContext
    {
        public FunctionContext(PapyrusFunction function) : base(function)
        {
        }

        public override string Name
        {
            get { return "Function"; }
        }
    }

    public class EventContext : PapyrusContext
    {
        public EventContext(PapyrusEvent ev) : base(ev)
        {
        }

        public override string Name
        {
            get { return "Event"; }
        }
    }

    /// <summary>
    /// Only the two-argument constructor creates the lists. With default(PapyrusState) or new
    /// PapyrusState() they stay null. Because the lists are reference types, copies of a state
    /// share the same lists.
    /// </summary>
    public struct PapyrusState
    {
        #region Constructors
        public PapyrusState(string name, string description)
            : this()
        {
            _name = name;
            // The value goes through the setter, so a leading semicolon is stripped here too.
            Description = description;
            _functions = new List<PapyrusFunction>();
            _events = new List<PapyrusEvent>();
        }
        #endregion Constructors
        #region Fields
        private readonly List<PapyrusEvent> _events;
        private readonly List<PapyrusFunction> _functions;
        private bool _auto;
        private string _description;
        private int _length;
        private string _name;
        private int _startOffset;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets/sets start offset of state in file
        /// </summary>
        public int StartOffset
        {
            get { return _startOffset; }
            set { _startOffset = value; }
        }

        /// <summary>
        /// Gets/sets length of state in file
        /// </summary>
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Gets end offset of state (automatically calculated)
        /// </summary>
        public int EndOffset
        {
            // For example, StartOffset 120 and Length 40 give 160.
            get { return _startOffset + _length; }
        }

        /// <summary>
        /// Gets/sets name of state
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets/sets description of state
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                // A lone ";" becomes an empty string.
                if (value == ";")
                {
                    value = String.Empty;
                }
                else
                {
                    // For example, "; Idle state " becomes "Idle state". Text without a leading
                    // semicolon, such as " Idle ", is stored as given and untrimmed. Null stays
                    // null.
                    if ((!String.IsNullOrEmpty(value)) && (value[0] == ';'))
                    {
                        value = value.Substring(1, value.Length - 1).Trim();
                    }
                }
                _description = value;
            }
        }

        /// <summary>
        /// Gets list of functions in this state
        /// </summary>
        public List<PapyrusFunction> Functions
        {
            get { return _functions; }
        }

        /// <summary>
        /// Gets list of events in this state
        /// </summary>
        public List<PapyrusEvent> Events
        {
            get { return _events; }
        }

        /// <summary>
        /// Gets/sets if this state is auto state
        /// </summary>
        public bool Auto
        {
            get { return _auto; }
            set { _auto = value; }
        }
        #endregion Properties

        #region Comparers
        public static bool operator ==(PapyrusState lhs, PapyrusState rhs)
        {
            // Compares names only, so offsets, description, Auto and the lists do not affect
            // equality.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(PapyrusState lhs, PapyrusState rhs)
        {
            return !lhs.Equals(rhs);
        }

        public bool Equals(PapyrusState other)
        {
            // Case-insensitive with the invariant culture, so "Idle" equals "IDLE". Two null names
            // are equal.
            return String.Equals(_name, other._name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Uses the same comparer as Equals, so names that compare equal hash equal. A null
            // name hashes to 0.
            return _name != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(_name) : 0;
        }

        public override bool Equals(object obj)
        {
            return obj is PapyrusState && Equals((PapyrusState)obj);
        }
        #endregion Comparers

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Unlike Equals, this comparer is ordinal and case-sensitive, so "Idle" and "IDLE" differ.
        /// </summary>
        private sealed class NameEqualityComparer : System.Collections.Generic.IEqualityComparer<PapyrusState>
        {
            #region Implementation of IEqualityComparer<in PapyrusState>
            public bool Equals(PapyrusState x, PapyrusState y)
            {
                return String.Equals(x._name, y._name);
            }

            public int GetHashCode(PapyrusState obj)
            {
                // A null name hashes to 0, matching String.Equals treating two nulls as equal.
                return obj._name != null ? obj._name.GetHashCode() : 0;
            }
            #endregion Implementation of IEqualityComparer<in PapyrusState>
        }
    }
}
