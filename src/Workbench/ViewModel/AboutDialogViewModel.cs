using System.Reflection;
using Workbench.Translations.Properties;

namespace Workbench.ViewModel
{
    public class AboutDialogViewModel
    {
        public string Copyright { get; } = Resources.AppCopyright;

        public string Version { get; } = string.Format("v{0}", Assembly.GetExecutingAssembly().GetName().Version);
    }
}
