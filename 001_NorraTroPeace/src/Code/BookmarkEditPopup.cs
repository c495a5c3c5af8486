/*
 * Holds a bookmark edit dialog's title, text, folder, message and button labels, and hands itself
 * to a shared platform loader to display. The closing result comes in through OnPopupClosed, which
 * raises PopupClosed, so attach handlers before calling Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelraVan.Code;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    public class BookmarkEditPopup
    {
        public string Text { get; set; }

        public string Title { get; set; }

        public List<string> Buttons { get; set; }

        public string Message { get; set; }

        public string Folder { get; set; }

        public BookmarkEditPopup(
            string title,
            string text,
            string folder,
            string message,
            params string[] buttons)
        {
            Title = title;
            Text = text;
            Message = message;
            Folder = folder;
            // ToList copies the params array, so later changes to Buttons leave the caller's array
            // alone.
            Buttons = buttons.ToList();
        }

        /// <summary>
        /// Uses no folder and two localized labels, Cancel then OK, looked up when the popup is
        /// built.
        /// </summary>
        public BookmarkEditPopup(string title, string text, string message) :
            this(
                title,
                text,
                string.Empty,
                message,
                Utilities.GetResourceLng("Button_Cancel"),
                Utilities.GetResourceLng("Button_OK"))
        {
        }

        public void OnPopupClosed(BookmarkEditPopupClosedArgs e)
        {
            try
            {
                // A throwing handler is logged, not rethrown, and the handlers after it do not
                // run.
                PopupClosed?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        public void Show()
        {
            // Nothing catches errors here, so a failure to fetch the loader or show the popup
            // reaches the caller.
            DependencyService
                .Get<IBookmarkEditPopupLoader>(fetchTarget: DependencyFetchTarget.GlobalInstance)
                .ShowPopup(this);
        }

        public event EventHandler<BookmarkEditPopupClosedArgs> PopupClosed;
    }
}
