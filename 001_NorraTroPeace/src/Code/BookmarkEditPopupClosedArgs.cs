/*
 * Carries the closing result: the entered text, the chosen button label and the folder.
 */
using System;

namespace NorraTro.Peace.Code
{
    public class BookmarkEditPopupClosedArgs : EventArgs
    {
        public string Text { get; set; }

        public string Button { get; set; }

        public string Folder { get; set; }
    }
}
