/*
 * Start page code-behind that only loads its compiled XAML layout and holds no other logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class StartLoad : ContentPage
    {
        public StartLoad()
        {
            InitializeComponent();
        }
    }
}
