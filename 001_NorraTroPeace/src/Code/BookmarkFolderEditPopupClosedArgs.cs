/*
 * Carries the closing result: the entered folder text and the chosen button label.
 */
using System;

namespace NorraTro.Peace.Code
{
    public class BookmarkFolderEditPopupClosedArgs : EventArgs
    {
        public string Text { get; set; }

        public string Button { get; set; }
    }
}
