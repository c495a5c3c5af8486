/*
 * Holds a folder dialog's title, text, message, hint, input type and button labels, and hands
 * itself to a shared platform loader to display. The closing result comes in through
 * OnPopupClosed, which raises PopupClosed for subscribers. Unlike the bookmark popup, both
 * construction and Show log any exception instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    public class BookmarkFolderEditPopup
    {
        public string Text { get; set; }

        public string Title { get; set; }

        public List<string> Buttons { get; set; }

        public string Message { get; set; }

        public string Hint { get; set; }

        public EnmInputType InputType { get; set; }

        public BookmarkFolderEditPopup(
            string title,
            string text,
            string message,
            string hint,
            EnmInputType inputType,
            params string[] buttons)
        {
            // If ToList throws on an explicitly null buttons array, Buttons and InputType stay
            // unset, but the object is still created and the error is only logged.
            try
            {
                Title = title;
                Text = text;
                Message = message;
                Hint = hint;
                Buttons = buttons.ToList();
                InputType = inputType;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Adds two localized labels, Cancel then OK, after the given arguments.
        /// </summary>
        public BookmarkFolderEditPopup(
            string title,
            string text,
            string message,
            string hint,
            EnmInputType inputType) : this(
                title,
                text,
                message,
                hint,
                inputType,
                Utilities.GetResourceLng("Button_Cancel"),
                Utilities.GetResourceLng("Button_OK"))
        {
        }

        public void OnPopupClosed(BookmarkFolderEditPopupClosedArgs e)
        {
            try
            {
                // Handler exceptions are logged, and the handlers after the throwing one are
                // skipped.
                PopupClosed?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public void Show()
        {
            // Any exception while fetching the loader or showing the popup is logged, and Show
            // returns normally.
            try
            {
                DependencyService
                    .Get<IBookmarkFolderEditPopupLoader>(fetchTarget: DependencyFetchTarget.GlobalInstance)
                    .ShowPopup(this);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public event EventHandler<BookmarkFolderEditPopupClosedArgs> PopupClosed;
    }
}
