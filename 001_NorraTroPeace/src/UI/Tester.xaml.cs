/*
 * Content page that copies the path entry's text into the name field and builds URI text by
 * inserting the name entry's text before every platform separator in the path.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tester : ContentPage
    {

        public Tester()
        {
            // The named controls must be created here before the next line reads them.
            InitializeComponent();

            fileName.Text = filePath.Text;
        }

		private void FilePath_TextChanged(object sender, TextChangedEventArgs e)
		{

		}

		private void fileName_TextChanged(object sender, TextChangedEventArgs e)
		{
            // With a separator of "/" and a name of "x", the path "a/b" gives "ax/bx".
            fileURI.Text = filePath.Text.Replace(SlashNotation.Platform(), nameEntry.Text + SlashNotation.Platform());
        }
		private void filePath_TextChanged(object sender, TextChangedEventArgs e)
		{
            fileName.Text = filePath.Text;
		}
	}


}
