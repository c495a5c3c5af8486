// Stand-in for Syncfusion.XForms.Themes: the Syncfusion controls' dark and light theme resources, merged into the app's themes.
// Nothing is drawn, so they hold no resources.
using Xamarin.Forms;

namespace Syncfusion.XForms.Themes
{
    public class DarkTheme : ResourceDictionary { }
    public class LightTheme : ResourceDictionary { }
}
