/*
 * Builds and shows a native Android dialog for renaming one bookmark folder, filled from the
 * BookmarkFolderEditPopup it is given: its Text, Hint, Message, Title, InputType and first two
 * Buttons. The class is registered with the Xamarin.Forms DependencyService so shared code can
 * reach it through IBookmarkFolderEditPopupLoader. Nothing is returned. The result reaches the
 * caller only when a button is tapped, through popup.OnPopupClosed with the button label and the
 * edited text. Any failure while building the dialog is logged, and no dialog appears.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using VelraVan.Droid.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Essentials;
using StringResources = global::Data.StringResources;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Renderer.BookmarkEditFolderPopupLoader))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class BookmarkEditFolderPopupLoader : IBookmarkFolderEditPopupLoader
    {
        public void ShowPopup(BookmarkFolderEditPopup popup)
        {
            try
            {
                var activity = Platform.CurrentActivity;

                // Without a current activity there is no window to attach the dialog to, so the
                // call does nothing.
                if (activity != null)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(activity);

                    LinearLayout layout = new LinearLayout(activity);
                    layout.Orientation = Android.Widget.Orientation.Vertical;
                    layout.SetPadding(35, 5, 5, 5);

                    EditText text = new EditText(activity);
                    text.Text = popup.Text;
                    text.SetSingleLine();
                    text.SetMaxLines(1);
                    text.SetLines(1);
                    text.Hint = popup.Hint;
                    // Caps the folder name at 50 characters; the single-line settings above keep
                    // it to one row.
                    text.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
                    text.InputType = UtilitiesCommon.ConvertInputType(popup.InputType);

                    TextView textMessage = new TextView(activity);
                    textMessage.Text = popup.Message;

                    layout.AddView(text);
                    layout.AddView(textMessage);

                    alert.SetView(layout);
                    alert.SetTitle(popup.Title);

                    try
                    {
                        // The icon is optional: if loading it fails, the empty catch lets the
                        // dialog show without one.
                        var drawable = ContextCompat.GetDrawable(Platform.AppContext, Resource.Drawable.icon);
                        alert.SetIcon(drawable);
                    }
                    catch { }

                    // Buttons[0] and Buttons[1] are read while the dialog is built. A popup with
                    // fewer than two labels throws here, and the outer catch logs it instead of
                    // showing anything. Both callbacks report the text as it stands when the
                    // button is tapped.
                    alert.SetPositiveButton(popup.Buttons[0], (senderAlert, args) =>
                    {
                        popup.OnPopupClosed(new BookmarkFolderEditPopupClosedArgs()
                        {
                            Button = popup.Buttons[0],
                            Text = text.Text
                        });
                    });

                    alert.SetNegativeButton(popup.Buttons[1], (senderAlert, args) =>
                    {
                        popup.OnPopupClosed(new BookmarkFolderEditPopupClosedArgs()
                        {
                            Button = popup.Buttons[1],
                            Text = text.Text
                        });
                    });

                    alert.Show();
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString175())); }
        }
    }
}
