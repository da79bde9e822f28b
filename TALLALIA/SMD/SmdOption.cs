/*
 * Models menu options as an abstract SmdOption with one subclass per option kind. Each subclass
 * fixes its kind name and whether its declaration is skipped, and builds an array of named
 * SmdOptionParameter slots in a set order in its constructor. A parameter holds an untyped value
 * whose runtime type is read back through Type, and NameAndValue turns it into display text.
 * VariableName is set from outside after construction, and OptionID is derived from it.
 */
using System;

namespace TALLALIA.SMD
{
    /// <summary>
    /// A named slot for any value: the name is fixed at construction while the value stays writable
    /// through Value.
    /// </summary>
    public class SmdOptionParameter
    {
        private readonly string _name;
        private object _value;

        public SmdOptionParameter(string name, object value)
        {
            _name = name;
            _value = value;
        }

        /// <summary>
        /// Leaves the value null, so Type is null and NameAndValue shows "undefined" until a value
        /// is set.
        /// </summary>
        public SmdOptionParameter(string name) : this(name, null) { }

        public string Name
        {
            get { return _name; }
        }

        public Type Type
        {
            // Derived from the current value rather than stored, so it follows whatever is
            // assigned to Value; a null value gives null, not typeof(object).
            get { return _value != null ? _value.GetType() : null; }
        }

        public object Value
        {
            get { return _value; }
            set {_value = value;}
        }

        public string NameAndValue
        {
            // For example name "Value" holding 0.5f gives "Value : 0.5" (ToString uses the current
            // culture, so some cultures give "0,5"), and a null value gives "Value : undefined".
            get { return string.Format("{0} : {1}", _name, _value != null ? _value.ToString() : "undefined"); }
        }
    }

    /// <summary>
    /// Base of all option kinds: subclasses supply the kind name, parameter array and declaration
    /// flag, while VariableName and InfoText are plain settable properties.
    /// </summary>
    public abstract class SmdOption
    {
        public abstract string Name { get; }
        public abstract int ParametersCount { get; }
        /// <summary>
        /// Every subclass here returns its own field, not a copy, so changing an element's Value
        /// changes the option itself.
        /// </summary>
        public abstract SmdOptionParameter[] Parameter { get; }
        public abstract bool IgnoreDeclaration { get; }

        public string VariableName { get; set; }
        public string InfoText { get; set; }

        public string OptionID
        {
            // A null VariableName concatenates as empty and gives just "OID"; VariableName "Speed"
            // gives "SpeedOID".
            get { return VariableName + "OID"; }
        }

    }

    public class SmdHeaderOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public override string Name
        {
            get { return "Header"; }
        }

        /// <summary>
        /// Header and Empty are the only kinds in this file that report true; every other kind
        /// reports false.
        /// </summary>
        public override bool IgnoreDeclaration
        {
            get { return true; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }

        public SmdHeaderOption(string text)
        {
            // One parameter named "Text"; the parameterless constructor passes an empty string, so
            // Value is null only if a caller passes null.
            _parameter = new SmdOptionParameter[1];
            _parameter[0] = new SmdOptionParameter("Text", text);
        }

        public SmdHeaderOption()
            : this(string.Empty)
        { }
    }

    public class SmdEmptyOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public override string Name
        {
            get { return "Empty"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return true; }
        }

        /// <summary>
        /// Empty has no parameters at all: Parameter returns null rather than an empty array, so
        /// callers reading Parameter must handle null, while this count guards against it and gives
        /// 0.
        /// </summary>
        public override int ParametersCount
        {
            get { return _parameter != null ? _parameter.Length : 0; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }

        public SmdEmptyOption()
        {
            _parameter = null;
        }
    }

    public class SmdTextOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdTextOption(string name, string value)
        {
            // Parameter order is Name then Value; the one-argument constructor uses an empty
            // string as the value.
            _parameter = new SmdOptionParameter[2];
            _parameter[0] = new SmdOptionParameter("Name", name);
            _parameter[1] = new SmdOptionParameter("Value", value);
        }

        public SmdTextOption(string name) : this(name, String.Empty) { }

        public override string Name
        {
            get { return "Text"; }
        }
        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }
    }

    public class SmdToggleOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdToggleOption(string name, string isChecked)
        {
            _parameter = new SmdOptionParameter[2];
            _parameter[0] = new SmdOptionParameter("Name", name);
            // The checked state is stored as a string, not a bool, and the one-argument
            // constructor uses "false".
            _parameter[1] = new SmdOptionParameter("Checked", isChecked);
        }

        public SmdToggleOption(string name) : this(name, "false") { }

        public override string Name
        {
            get { return "Toggle"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }
    }

    public class SmdSliderOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdSliderOption(string name, float value, string formatString)
        {
            // Three parameters: Name, Value as a boxed float so Type reports System.Single, and
            // FormatString, which is empty when not given.
            _parameter = new SmdOptionParameter[3];
            _parameter[0] = new SmdOptionParameter("Name", name);
            _parameter[1] = new SmdOptionParameter("Value", value);
            _parameter[2] = new SmdOptionParameter("FormatString", formatString);
        }

        public SmdSliderOption(string name, float value) : this(name, value, String.Empty) { }

        public override string Name
        {
            get { return "Slider"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }
    }

    public class SmdMenuOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdMenuOption(string name, string value)
        {
            // Name and Value are both strings, and with no shorter constructor both must be given.
            _parameter = new SmdOptionParameter[2];
            _parameter[0] = new SmdOptionParameter("Name", name);
            _parameter[1] = new SmdOptionParameter("Value", value);
        }

        public override string Name
        {
            get { return "Menu"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }

    }

    public class SmdColorOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdColorOption(string name, int value) 
        {
            _parameter = new SmdOptionParameter[2];
            _parameter[0] = new SmdOptionParameter("Name", name);
            // The colour is held as a boxed int, so the Value parameter's Type reports
            // System.Int32.
            _parameter[1] = new SmdOptionParameter("Value", value);
        }

        public override string Name
        {
            get { return "Color"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }
    }

    public class SmdKeymapOption : SmdOption
    {
        private readonly SmdOptionParameter[] _parameter;

        public SmdKeymapOption(string name, int keyCode)
        {
            _parameter = new SmdOptionParameter[2];
            _parameter[0] = new SmdOptionParameter("Name", name);
            // The key is stored under "KeyCode" rather than "Value", as a boxed int.
            _parameter[1] = new SmdOptionParameter("KeyCode", keyCode);
        }

        public override string Name
        {
            get { return "Keymap"; }
        }

        public override bool IgnoreDeclaration
        {
            get { return false; }
        }

        public override int ParametersCount
        {
            get { return _parameter.Length; }
        }

        public override SmdOptionParameter[] Parameter
        {
            get { return _parameter; }
        }
    }
}
