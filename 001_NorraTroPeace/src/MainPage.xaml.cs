/*
 * Shows the main page and sets the first label in its root StackLayout to a string-table text.
 */
using Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            ((Label)((StackLayout)Content).Children[0]).Text = StringTable.GetString564();
        }
    }
}
