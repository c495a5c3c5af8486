/*
 * Provides UI helpers for the partial Utilities class. Shake routines jiggle a control
 * horizontally. A share routine builds a message and link from resource lookups, records the
 * action, then hands both to ShareUri. A popup push is guarded by the static isReady flag, so
 * overlapping requests are dropped. Two delegates define callbacks that receive a permission
 * result.
 */
using Localization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using VelraVan.Code;
using Xamarin.Forms;

#nullable disable

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        #region Animations

        /// <summary>
        /// Moves the control left then right by offset, lowering offset by one each pass while it
        /// stays positive. Distance 3 gives offsets 3, 2, 1, so six moves of duration milliseconds
        /// each. Distance 2.5 runs 2.5, 1.5, 0.5, and zero or a negative distance skips straight to
        /// the reset. Because the method is async void, the caller resumes at the first await and
        /// cannot await completion.
        /// </summary>
        public static async void Shake(double distance, Picker picker, uint duration)
        {
            // Any exception from the animation is swallowed here, so it never reaches the caller.
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await picker.TranslateTo(-offset, 0, duration);
                    await picker.TranslateTo(offset, 0, duration);
                }

                // Returns the control to its resting position, since the last move leaves it at
                // the final positive offset, for example +1.
                picker.TranslationX = 0;
            }
            catch
            {
            }
        }

        public static async void Shake(double distance, ContentView contentView, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await contentView.TranslateTo(-offset, 0, duration);
                    await contentView.TranslateTo(offset, 0, duration);
                }

                contentView.TranslationX = 0;
            }
            catch
            {
            }
        }

        public static async void Shake(double distance, Grid grid, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await grid.TranslateTo(-offset, 0, duration);
                    await grid.TranslateTo(offset, 0, duration);
                }

                grid.TranslationX = 0;
            }
            catch
            {
            }
        }

        public static async void Shake(double distance, ImageButton imageButton, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await imageButton.TranslateTo(-offset, 0, duration);
                    await imageButton.TranslateTo(offset, 0, duration);
                }

                imageButton.TranslationX = 0;
            }
            catch
            {
            }
        }

        public static async void Shake(double distance, Button button, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await button.TranslateTo(-offset, 0, duration);
                    await button.TranslateTo(offset, 0, duration);
                }

                button.TranslationX = 0;
            }
            catch
            {
            }
        }

        public static async void Shake(double distance, StackLayout stackLayout, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await stackLayout.TranslateTo(-offset, 0, duration);
                    await stackLayout.TranslateTo(offset, 0, duration);
                }

                stackLayout.TranslationX = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same pattern for any View; the typed overloads above are picked when the
        /// argument's static type matches them.
        /// </summary>
        public static async void Shake(double distance, View view, uint duration)
        {
            try
            {
                for (double offset = distance; offset > 0; offset--)
                {
                    await view.TranslateTo(-offset, 0, duration);
                    await view.TranslateTo(offset, 0, duration);
                }

                view.TranslationX = 0;
            }
            catch
            {
            }
        }

        #endregion

        #region Sharing and popups

        public static async Task<bool> ShareLinkAsync(Defaults.Screen screen, bool includeUri)
        {
            try
            {
                // Builds the link from two resource lookups joined by a fixed string; each lookup
                // gets the same second argument.
                string uri = GetResourceLng(StringTable.tP(), StringTable.GetString18()) + StringTable.GetString142() + GetResourceLng(StringTable.uU(), StringTable.GetString18());
                // The message body is four parts separated by newlines; the same text later goes
                // to ShareUri together with the link.
                string text = Defaults.Strings.B() + Environment.NewLine + GetResourceLng(StringTable.lk(), StringTable.GetString18()) + Environment.NewLine + GetResourceLng(StringTable.nu(), StringTable.GetString18()) + Environment.NewLine + Defaults.QC;
                string actionText = StringTable.YC() + Environment.NewLine + text + Environment.NewLine + StringTable.Yc() + Environment.NewLine + uri;
                // Records the share as an outgoing navigation action before sharing, so the record
                // exists even if ShareUri then throws and the method returns false.
                Actions.SAction(screen, Defaults.ActionType.NavigationOut, actionText, Defaults.ActionSubType.Share, null, null, null, null, null, null, null, null, null);
                // includeUri is passed straight through to ShareUri unchanged.
                await VelraVan.Code.Utilities.ShareUri(text, uri, includeUri);
                return true;
            }
            catch (Exception exception)
            {
                WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.tP()), null, null, null, true, false, null, null);
                // A false result tells the caller the share failed; the exception has already been
                // logged.
                return false;
            }
        }

        public static async Task PushPopupAsync(PopupPage popupPage)
        {
            try
            {
                // isReady is true only while a push is awaited, so a second call during that time
                // returns without pushing; a null page is ignored the same way.
                if (isReady || popupPage == null)
                {
                    return;
                }

                isReady = true;
                await PopupNavigation.Instance.PushAsync(popupPage, true);
                isReady = false;
            }
            catch (Exception exception)
            {
                // Clears the flag on the failure path too; otherwise every later push would be
                // refused.
                isReady = false;
                WriteLog(exception, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.BfN()), null, null, null, true, false, null, null);
            }
        }

        #endregion

        #region Location, Storage etc.

        /// <summary>
        /// Callback that receives whether the location permission was granted; the storage delegate
        /// below has the same shape.
        /// </summary>
        public delegate void PermissionHandlerLocation(bool hasPermission);
        public delegate void PermissionHandlerStorage(bool hasPermission);
        #endregion
    }
}
