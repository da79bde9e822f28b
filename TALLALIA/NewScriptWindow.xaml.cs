/*
 * A dialog that gathers the settings for a new script. Whenever the base name text changes, the
 * event list is rebuilt: if ScriptManager knows a script by that name, the script is loaded and
 * analyzed for events, and each event becomes a CheckBox, sorted by name; otherwise the list is
 * emptied. The button gathers the checked event names and the form fields into a NewScriptSetup,
 * stores it in NSSetup and closes the window. NSSetup stays null when the window is closed any
 * other way.
 */
namespace TALLALIA
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	using TALLALIA.Design;
	using TALLALIA.Model;

	public partial class NewScriptWindow : Window
	{
		private NewScriptSetup _nsSetup;
		public NewScriptWindow(Window owner) : this()
		{
			this.Owner = owner;
		}

		public NewScriptWindow()
		{
			this.InitializeComponent();
		}

		public NewScriptSetup NSSetup
		{
			get => this._nsSetup; private set => this._nsSetup = value;
		}

		private void OnBaseNameChanged( object sender, TextChangedEventArgs e )
		{
			// The lookup uses the upper-cased text, but the script is then loaded with the text as
			// typed.
			if (ScriptManager.Instance.Exists(this.baseName.Text.ToUpperInvariant()))
			{
				this.events.Items.Clear();
				var script = ScriptManager.Instance.LoadScript(this.baseName.Text);
				script.Analyze(AnalyzeMode.Events, true);

				foreach (var item in script.AllEvents.OrderBy(@event => @event.Name))
				{
					this.events.Items.Add(new CheckBox { Content = item.Name });
				}
			}
			else
			{
				this.events.Items.Clear();
			}
		}

		private void Button_Click_1( object sender, RoutedEventArgs e )
		{
			var eventList = new List<string>();
			foreach( object item in this.events.Items )
			{
				// Every item is one of the CheckBoxes added in OnBaseNameChanged, read through
				// dynamic; Content is the event name.
				if(( item as dynamic ).IsChecked )
				{
					eventList.Add(( item as dynamic ).Content as string);
				}
			}

			NSSetup = new NewScriptSetup {
					Name = this.scriptName.Text,
					BaseName = this.baseName.Text,
					Description = this.description.Text,
					Events = eventList.ToArray(),
					Hidden = this.isHidden.IsChecked ?? false,
					Conditionnal = this.isConditional.IsChecked ?? false
					};

			this.Close();
		}
 	}

	/// <summary>
	/// Holds the dialog's result; Events keeps the checked names in list order, which is sorted by
	/// name.
	/// </summary>
	public class NewScriptSetup
	{
		private string _baseName;
		private bool _conditionnal;
		private string _description;
		private string[] _events;
		private bool _hidden;
		private string _name;

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public string BaseName
		{
			get
			{
				return this._baseName;
			}
			set
			{
				this._baseName = value;
			}
		}

		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}

		public string[] Events
		{
			get
			{
				return this._events;
			}
			set
			{
				this._events = value;
			}
		}

		public bool Conditionnal
		{
			get
			{
				return this._conditionnal;
			}
			set
			{
				this._conditionnal = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return this._hidden;
			}
			set
			{
				this._hidden = value;
			}
		}
	}
}
