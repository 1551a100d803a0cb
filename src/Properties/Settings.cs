namespace Converter.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's settings, which can be changed in the applicationSettings section of its
    /// .config file. (Mono drops the values of a userSettings section, so they are application-scoped.)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Show a tray notification after each conversion.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool SysTrayNotif
        {
            get { return (bool)this["SysTrayNotif"]; }
            set { this["SysTrayNotif"] = value; }
        }

        /// <summary>Write each conversion's events to the log.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableLog
        {
            get { return (bool)this["EnableLog"]; }
            set { this["EnableLog"] = value; }
        }

        /// <summary>The rules file; a relative path is taken from the program's folder.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Rules.xml")]
        public string RulesFile
        {
            get { return (string)this["RulesFile"]; }
            set { this["RulesFile"] = value; }
        }

        /// <summary>The language file whose texts the pages show; empty for the built-in texts.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string LanguageFile
        {
            get { return (string)this["LanguageFile"]; }
            set { this["LanguageFile"] = value; }
        }
    }
}
