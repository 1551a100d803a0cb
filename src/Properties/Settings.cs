namespace Converter.Properties
{
    using System.Configuration;

    /// <summary>
    /// User settings; their defaults can be changed in the userSettings section of the program's
    /// .config file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Show a tray notification after each conversion.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SysTrayNotif
        {
            get { return (bool)this["SysTrayNotif"]; }
            set { this["SysTrayNotif"] = value; }
        }

        /// <summary>Write each conversion's events to the log.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableLog
        {
            get { return (bool)this["EnableLog"]; }
            set { this["EnableLog"] = value; }
        }

        /// <summary>The rules file; a relative path is taken from the program's folder.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("Rules.xml")]
        public string RulesFile
        {
            get { return (string)this["RulesFile"]; }
            set { this["RulesFile"] = value; }
        }

        /// <summary>The language file whose texts the pages show; empty for the built-in texts.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LanguageFile
        {
            get { return (string)this["LanguageFile"]; }
            set { this["LanguageFile"] = value; }
        }
    }
}
