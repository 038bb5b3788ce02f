namespace Soldetia.Setup.LanguageChooser.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        #region Object Model
        #region Static Default Instance
        /// <summary>
        /// The default instance object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Gets the default instance object.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }
        #endregion Static Default Instance
        #endregion Object Model
    }
}
