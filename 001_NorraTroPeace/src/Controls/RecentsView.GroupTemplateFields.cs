/*
 * Declares a private nested holder inside RecentsView that pairs an untyped value array with a
 * reference to a RecentsView.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentsView : ContentView
    {
        private sealed partial class RecentsGroupTemplate
        {
            /// <summary>
            /// Entries are untyped, so each reader must cast them; null until assigned.
            /// </summary>
            internal object[] Values;
            internal RecentsView Owner;
        }
    }
}
