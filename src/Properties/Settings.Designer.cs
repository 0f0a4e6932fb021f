using System.Windows.Forms;
using System.Security;
using System.Resources;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace SoftwareActivation.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0"), CompilerGenerated]
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));
    }
}
