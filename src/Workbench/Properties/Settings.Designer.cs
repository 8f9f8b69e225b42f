namespace Workbench.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ScreenSettingsViewModel xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <WeightMatrix RowCount=""2"" ColumnCount=""3"" PixelColumn=""1"">
    <Denominator>16</Denominator>
    <Weights>
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""7"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""3"" />
      <PixelWeight Value=""5"" />
      <PixelWeight Value=""1"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
      <PixelWeight Value=""0"" />
    </Weights>
  </WeightMatrix>
  <UseSerpentine>false</UseSerpentine>
  <Perturbation>0</Perturbation>
  <DropCount>1</DropCount>
</ScreenSettingsViewModel>
")]
        public string CachedScreenSettings {
            get {
                return ((string)(this["CachedScreenSettings"]));
            }
            set {
                this["CachedScreenSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InitialDirectory {
            get {
                return ((string)(this["InitialDirectory"]));
            }
            set {
                this["InitialDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportDirectory {
            get {
                return ((string)(this["ExportDirectory"]));
            }
            set {
                this["ExportDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.or" +
            "g/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <" +
            "string>-Black_lin.dat</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection LinearizationOptions_1 {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LinearizationOptions_1"]));
            }
            set {
                this["LinearizationOptions_1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>-Cyan_lin.dat</string>
  <string>-Magenta_lin.dat</string>
  <string>-Yellow_lin.dat</string>
  <string>-Black_lin.dat</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection LinearizationOptions_4 {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LinearizationOptions_4"]));
            }
            set {
                this["LinearizationOptions_4"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string IccProfile {
            get {
                return ((string)(this["IccProfile"]));
            }
            set {
                this["IccProfile"] = value;
            }
        }
    }
}
