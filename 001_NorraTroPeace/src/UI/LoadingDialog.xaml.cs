/*
 * A content page whose code-behind only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoadingDialog : ContentPage
	{
		public LoadingDialog ()
		{
			InitializeComponent ();
		}
	}
}
