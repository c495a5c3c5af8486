/*
 * Shows a native Android dialog for editing a bookmark's tag text and choosing its folder, either
 * by checking an existing folder's radio button or by typing a new name. FolderNameSelected is the
 * one place the chosen folder lives. ShowPopup seeds it from popup.Folder, the text-change and
 * radio-change handlers overwrite it, and the button callbacks read it when the dialog closes. The
 * two handlers clear each other's control, and the IsControlBeingChanged flag stops each one from
 * reacting to the change the other makes. The edit field, the radio group and that flag are
 * instance fields shared by ShowPopup and both handlers.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AndroidX.Core.Content;
using Com.Google.Android.Material.Dialog;
using VelraVan.Droid.Code;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Essentials;
using StringResources = global::Data.StringResources;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Renderer.BookmarkEditPopupLoader))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class BookmarkEditPopupLoader : IBookmarkEditPopupLoader
    {
        private EditText edtTagFolderName;
        private RadioGroup rgBookmarkFolders;
        /// <summary>
        /// Reentrancy guard. It is set while one handler updates the other control, so the event
        /// that update raises is ignored instead of undoing it.
        /// </summary>
        private bool IsControlBeingChanged = false;

        /// <summary>
        /// Default folder value, and the fallback both handlers restore when they fail. ShowPopup
        /// overwrites it with popup.Folder before any control exists.
        /// </summary>
        public string FolderNameSelected { get; set; } = Utilities.GetResourceLng(StringResources.GetString184(), StringResources.GetString16());

        public void ShowPopup(BookmarkEditPopup popup)
        {
            try
            {
                FolderNameSelected = popup.Folder;

                var activity = Platform.CurrentActivity;

                if (activity != null)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(activity);

                    LinearLayout layout = new LinearLayout(activity);
                    layout.Orientation = Android.Widget.Orientation.Vertical;
                    layout.SetPadding(35, 5, 35, 5);

                    // Forces the layout direction to match the app's current language direction,
                    // and changes it only when it differs.
                    if (Utilities.IsRtl() && layout.LayoutDirection != Android.Views.LayoutDirection.Rtl)
                    {
                        layout.LayoutDirection = Android.Views.LayoutDirection.Rtl;
                    }
                    else if (Utilities.IsLtr() && layout.LayoutDirection != Android.Views.LayoutDirection.Ltr)
                    {
                        layout.LayoutDirection = Android.Views.LayoutDirection.Ltr;
                    }

                    TextView txtBookTag = new TextView(activity);
                    txtBookTag.Text = $"{ Utilities.GetResourceLng(StringResources.GetString176(), StringResources.GetString16())}{ StringResources.GetString177()}";
                    txtBookTag.TextSize = 19;
                    txtBookTag.SetTypeface(null, TypefaceStyle.Bold);
                    txtBookTag.SetPadding(5, 20, 0, 0);

                    EditText edtBookTag = new EditText(activity);
                    edtBookTag.Text = popup.Text;
                    edtBookTag.Hint = Utilities.GetResourceLng(StringResources.GetString178(), StringResources.GetString16());
                    // Bookmark tag text may be up to 150 characters; the folder name field below
                    // is limited to 50 characters on one line.
                    edtBookTag.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(150) });

                    TextView txtTagFolder = new TextView(activity);
                    txtTagFolder.Text = Utilities.GetResourceLng(StringResources.GetString179(), StringResources.GetString16());

                    TextView txtTagFolder2 = new TextView(activity);
                    txtTagFolder2.Text = $"{ Utilities.GetResourceLng(StringResources.GetString180(), StringResources.GetString16())}{ StringResources.GetString177()}";
                    txtTagFolder2.TextSize = 19;
                    txtTagFolder2.SetTypeface(null, TypefaceStyle.Bold);
                    txtTagFolder2.SetPadding(5, 30, 0, 0);

                    edtTagFolderName = new EditText(activity);
                    edtTagFolderName.SetSingleLine();
                    edtTagFolderName.SetMaxLines(1);
                    edtTagFolderName.SetLines(1);
                    edtTagFolderName.Hint = Utilities.GetResourceLng(StringResources.GetString181(), StringResources.GetString16());
                    // Typing here clears any checked folder and makes the typed text the selected
                    // folder.
                    edtTagFolderName.AfterTextChanged += EdtTagFolderName_AfterTextChanged;
                    edtTagFolderName.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });

                    rgBookmarkFolders = new RadioGroup(activity);
                    // Folders come from the user database, queried with the current RTL flag. Each
                    // folder becomes one radio button, in the order returned.
                    List<string> folders = DalUser.GetDbUser.GetBookmarkFolders(Utilities.IsRtl());
                    int initPosition = -1;
                    foreach (string f in folders)
                    {
                        RadioButton button = new RadioButton(activity);
                        button.Text = f;
                        rgBookmarkFolders.AddView(button);

                        // Matching ignores case and surrounding spaces, so a popup folder of "
                        // Work " checks the button labelled "work". If several folders match, the
                        // last one wins. The Id is read after AddView because the group assigns an
                        // id to each child added without one.
                        if (f.Trim().ToLower() == popup.Folder.Trim().ToLower())
                        {
                            initPosition = button.Id;
                        }
                    }

                    // The button is checked before CheckedChange is subscribed, so the initial
                    // selection does not run the handler. With no match, initPosition stays -1 and
                    // nothing is checked, while FolderNameSelected still holds popup.Folder.
                    rgBookmarkFolders.Check(initPosition);
                    rgBookmarkFolders.CheckedChange += RgBookmarkFolders_CheckedChange;

                    TextView txtTagFolder3 = new TextView(activity);
                    txtTagFolder3.Text = Utilities.GetResourceLng(StringResources.GetString182(), StringResources.GetString16());
                    txtTagFolder3.TextSize = 18;
                    txtTagFolder3.SetPadding(5, 15, 5, 35);

                    layout.AddView(txtBookTag);
                    layout.AddView(edtBookTag);
                    layout.AddView(txtTagFolder);
                    layout.AddView(txtTagFolder2);
                    layout.AddView(edtTagFolderName);
                    layout.AddView(txtTagFolder3);
                    layout.AddView(rgBookmarkFolders);

                    alert.SetView(layout);
                    alert.SetTitle(popup.Title);

                    try
                    {
                        var drawable = ContextCompat.GetDrawable(Platform.AppContext, Resource.Drawable.icon);
                        alert.SetIcon(drawable);
                    }
                    catch { }

                    // Both buttons report the same fields, and the caller tells them apart by
                    // Button. Folder is whichever of popup.Folder, the typed name or the checked
                    // radio text was set last.
                    alert.SetPositiveButton(popup.Buttons[0], (senderAlert, args) =>
                    {
                        popup.OnPopupClosed(new BookmarkEditPopupClosedArgs()
                        {
                            Button = popup.Buttons[0],
                            Text = edtBookTag.Text,
                            Folder = FolderNameSelected
                        });
                    });

                    alert.SetNegativeButton(popup.Buttons[1], (senderAlert, args) =>
                    {
                        popup.OnPopupClosed(new BookmarkEditPopupClosedArgs()
                        {
                            Button = popup.Buttons[1],
                            Text = edtBookTag.Text,
                            Folder = FolderNameSelected
                        });
                    });

                    alert.Show();
                }
            }
            catch (Exception ex) { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString175())); }
        }

        /// <summary>
        /// Makes the typed folder name the selection. ClearCheck raises CheckedChange, which
        /// returns early because the flag is already set; without the flag, that handler would run
        /// with nothing checked. Deleting all the typed text leaves an empty folder name selected.
        /// On error the flag is reset so later events are not blocked, and the default folder is
        /// restored.
        /// </summary>
        private void EdtTagFolderName_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            try
            {
                if (!IsControlBeingChanged)
                {
                    IsControlBeingChanged = true;

                    if (rgBookmarkFolders != null)
                    {
                        rgBookmarkFolders.ClearCheck();
                    }

                    FolderNameSelected = edtTagFolderName.Text;

                    IsControlBeingChanged = false;
                }
            }
            catch (Exception ex)
            {
                IsControlBeingChanged = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString183()));
                FolderNameSelected = Utilities.GetResourceLng(StringResources.GetString184(), StringResources.GetString16());
            }
        }

        /// <summary>
        /// Makes the checked radio button's label the selection and empties the typed name. Setting
        /// edtTagFolderName.Text raises AfterTextChanged, which returns early because of the flag,
        /// so the check just made is not cleared. If the lookup fails, for example with no button
        /// checked, the catch resets the flag and restores the default folder.
        /// </summary>
        private void RgBookmarkFolders_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            try
            {
                if (!IsControlBeingChanged)
                {
                    IsControlBeingChanged = true;

                    int id = rgBookmarkFolders.CheckedRadioButtonId;
                    RadioButton outValue = rgBookmarkFolders.FindViewById<RadioButton>(id);
                    edtTagFolderName.Text = string.Empty;
                    FolderNameSelected = outValue.Text;

                    IsControlBeingChanged = false;
                }
            }
            catch (Exception ex)
            {
                IsControlBeingChanged = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString185()));
                FolderNameSelected = Utilities.GetResourceLng(StringResources.GetString184(), StringResources.GetString16());
            }
        }
    }
}
