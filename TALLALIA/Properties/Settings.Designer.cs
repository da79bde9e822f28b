namespace TALLALIA.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection OpenedScripts {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["OpenedScripts"]));
            }
            set {
                this["OpenedScripts"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SteamPath {
            get {
                return ((string)(this["SteamPath"]));
            }
            set {
                this["SteamPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomCompilationCommand {
            get {
                return ((string)(this["CustomCompilationCommand"]));
            }
            set {
                this["CustomCompilationCommand"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserFont {
            get {
                return ((string)(this["UserFont"]));
            }
            set {
                this["UserFont"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".psc")]
        public string PapyrusSourceExtension {
            get {
                return ((string)(this["PapyrusSourceExtension"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".pex")]
        public string PapyrusCompileExtension {
            get {
                return ((string)(this["PapyrusCompileExtension"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PapyrusCompiler.exe")]
        public string PapyrusCompilerExecutable {
            get {
                return ((string)(this["PapyrusCompilerExecutable"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n        %SCRIPTNAME% -i=\"%INPUT%\" -o=\"%OUTPUT%\" -f=\"%FLAGS%\"\r\n      ")]
        public string PapyrusCompilationCommand {
            get {
                return ((string)(this["PapyrusCompilationCommand"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PapyrusCompiler.exe")]
        public string CompilerServiceExecutable {
            get {
                return ((string)(this["CompilerServiceExecutable"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OnEventCompletionCopyDocumentation {
            get {
                return ((bool)(this["OnEventCompletionCopyDocumentation"]));
            }
            set {
                this["OnEventCompletionCopyDocumentation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TopMost {
            get {
                return ((bool)(this["TopMost"]));
            }
            set {
                this["TopMost"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("640")]
        public double MainWindow_Width {
            get {
                return ((double)(this["MainWindow_Width"]));
            }
            set {
                this["MainWindow_Width"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MainWindow_Left {
            get {
                return ((double)(this["MainWindow_Left"]));
            }
            set {
                this["MainWindow_Left"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("480")]
        public double MainWindow_Height {
            get {
                return ((double)(this["MainWindow_Height"]));
            }
            set {
                this["MainWindow_Height"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MainWindow_Top {
            get {
                return ((double)(this["MainWindow_Top"]));
            }
            set {
                this["MainWindow_Top"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveWindowSize {
            get {
                return ((bool)(this["SaveWindowSize"]));
            }
            set {
                this["SaveWindowSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveWindowLocation {
            get {
                return ((bool)(this["SaveWindowLocation"]));
            }
            set {
                this["SaveWindowLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SelectedScriptIndex {
            get {
                return ((int)(this["SelectedScriptIndex"]));
            }
            set {
                this["SelectedScriptIndex"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Aero")]
        public string Theme {
            get {
                return ((string)(this["Theme"]));
            }
            set {
                this["Theme"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveTheme {
            get {
                return ((bool)(this["SaveTheme"]));
            }
            set {
                this["SaveTheme"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveLanguage {
            get {
                return ((bool)(this["SaveLanguage"]));
            }
            set {
                this["SaveLanguage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WarnUnsavedScriptsOnExit {
            get {
                return ((bool)(this["WarnUnsavedScriptsOnExit"]));
            }
            set {
                this["WarnUnsavedScriptsOnExit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveOpenedScripts {
            get {
                return ((bool)(this["SaveOpenedScripts"]));
            }
            set {
                this["SaveOpenedScripts"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_If {
            get {
                return ((bool)(this["AutoClose_If"]));
            }
            set {
                this["AutoClose_If"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_While {
            get {
                return ((bool)(this["AutoClose_While"]));
            }
            set {
                this["AutoClose_While"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_State {
            get {
                return ((bool)(this["AutoClose_State"]));
            }
            set {
                this["AutoClose_State"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_Event {
            get {
                return ((bool)(this["AutoClose_Event"]));
            }
            set {
                this["AutoClose_Event"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_Property {
            get {
                return ((bool)(this["AutoClose_Property"]));
            }
            set {
                this["AutoClose_Property"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoClose_Function {
            get {
                return ((bool)(this["AutoClose_Function"]));
            }
            set {
                this["AutoClose_Function"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCorrect_GlobalVariableSet {
            get {
                return ((bool)(this["AutoCorrect_GlobalVariableSet"]));
            }
            set {
                this["AutoCorrect_GlobalVariableSet"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreKeywords {
            get {
                return ((bool)(this["Autocompletion_IgnoreKeywords"]));
            }
            set {
                this["Autocompletion_IgnoreKeywords"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreFunctionParameters {
            get {
                return ((bool)(this["Autocompletion_IgnoreFunctionParameters"]));
            }
            set {
                this["Autocompletion_IgnoreFunctionParameters"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreEventParameters {
            get {
                return ((bool)(this["Autocompletion_IgnoreEventParameters"]));
            }
            set {
                this["Autocompletion_IgnoreEventParameters"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreVariables {
            get {
                return ((bool)(this["Autocompletion_IgnoreVariables"]));
            }
            set {
                this["Autocompletion_IgnoreVariables"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreProperties {
            get {
                return ((bool)(this["Autocompletion_IgnoreProperties"]));
            }
            set {
                this["Autocompletion_IgnoreProperties"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreFunctions {
            get {
                return ((bool)(this["Autocompletion_IgnoreFunctions"]));
            }
            set {
                this["Autocompletion_IgnoreFunctions"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autocompletion_IgnoreEvents {
            get {
                return ((bool)(this["Autocompletion_IgnoreEvents"]));
            }
            set {
                this["Autocompletion_IgnoreEvents"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Consolas")]
        public string DefaultFont {
            get {
                return ((string)(this["DefaultFont"]));
            }
            set {
                this["DefaultFont"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public double DefaultFontSize {
            get {
                return ((double)(this["DefaultFontSize"]));
            }
            set {
                this["DefaultFontSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double UserFontSize {
            get {
                return ((double)(this["UserFontSize"]));
            }
            set {
                this["UserFontSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n        <ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n        <string>As</string>\r\n        <string>Event</string>\r\n        <string>Function</string>\r\n        <string>Property</string>\r\n        <string>State</string>\r\n        <string>Int</string>\r\n        <string>Bool</string>\r\n        <string>Float</string>\r\n        <string>Short</string>\r\n        <string>EndIf</string>\r\n        <string>EndFunction</string>\r\n        <string>EndEvent</string>\r\n        <string>EndProperty</string>\r\n        <string>EndState</string>\r\n        <string>ScriptName</string>\r\n        <string>Extends</string>\r\n        <string>ReadOnly</string>\r\n        <string>AutoReadOnly</string>\r\n        <string>Import</string>\r\n        <string>If</string>\r\n        <string>Auto</string>\r\n        <string>Self</string>\r\n        <string>Parent</string>\r\n        <string>Action Script</string>\r\n        <string>Activator</string>\r\n        <string>ActiveMagicEffect</string>\r\n        <string>Actor</string>\r\n        <string>ActorBase</string>\r\n        <string>Alias</string>\r\n        <string>Ammo</string>\r\n        <string>Apparatus</string>\r\n        <string>Armor</string>\r\n        <string>AssociationType</string>\r\n        <string>Book</string>\r\n        <string>Cell</string>\r\n        <string>Class</string>\r\n        <string>ColorForm</string>\r\n        <string>ConstructibleObject</string>\r\n        <string>Container</string>\r\n        <string>Debug</string>\r\n        <string>Door</string>\r\n        <string>EffectShader</string>\r\n        <string>Enchantment</string>\r\n        <string>EncounterZone</string>\r\n        <string>Explosion</string>\r\n        <string>Faction</string>\r\n        <string>Flora</string>\r\n        <string>Form</string>\r\n        <string>FormList</string>\r\n        <string>Furniture</string>\r\n        <string>Game</string>\r\n        <string>GlobalVariable</string>\r\n        <string>Hazard</string>\r\n        <string>Idle</string>\r\n        <string>ImageSpaceModifier</string>\r\n        <string>ImpactDataSet</string>\r\n        <string>Ingredient</string>\r\n        <string>Input</string>\r\n        <string>Key</string>\r\n        <string>Keyword</string>\r\n        <string>LeveledActor</string>\r\n        <string>LeveledItem</string>\r\n        <string>LeveledSpell</string>\r\n        <string>Light</string>\r\n        <string>Location</string>\r\n        <string>LocationAlias</string>\r\n        <string>LocationRefType</string>\r\n        <string>MagicEffect</string>\r\n        <string>Math</string>\r\n        <string>Message</string>\r\n        <string>MiscObject</string>\r\n        <string>MusicType</string>\r\n        <string>ObjectReference</string>\r\n        <string>Outfit</string>\r\n        <string>Package</string>\r\n        <string>Perk</string>\r\n        <string>Potion</string>\r\n        <string>Projectile</string>\r\n        <string>Quest</string>\r\n        <string>Race</string>\r\n        <string>ReferenceAlias</string>\r\n        <string>Scene</string>\r\n        <string>Scroll</string>\r\n        <string>Shout</string>\r\n        <string>SKSE</string>\r\n        <string>SoulGem</string>\r\n        <string>Sound</string>\r\n        <string>SoundCategory</string>\r\n        <string>Spell</string>\r\n        <string>Static</string>\r\n        <string>StringUtil</string>\r\n        <string>TalkingActivator</string>\r\n        <string>TextureSet</string>\r\n        <string>Topic</string>\r\n        <string>TopicInfo</string>\r\n        <string>UI</string>\r\n        <string>Utility</string>\r\n        <string>VisualEffect</string>\r\n        <string>VoiceType</string>\r\n        <string>Weapon</string>\r\n        <string>Weather</string>\r\n        <string>WordOfPower</string>\r\n        <string>WorldSpace</string>\r\n        <string>ElseIf</string>\r\n        <string>Conditional</string>\r\n        </ArrayOfString>\r\n      ")]
        public global::System.Collections.Specialized.StringCollection AutocompleteWords {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["AutocompleteWords"]));
            }
            set {
                this["AutocompleteWords"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n        <ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n        <string>Dawnguard</string>\r\n        <string>Hearthfire</string>\r\n        </ArrayOfString>\r\n      ")]
        public global::System.Collections.Specialized.StringCollection DLCList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DLCList"]));
            }
            set {
                this["DLCList"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Autocompletion_Enabled {
            get {
                return ((bool)(this["Autocompletion_Enabled"]));
            }
            set {
                this["Autocompletion_Enabled"] = value;
            }
        }
    }
}
