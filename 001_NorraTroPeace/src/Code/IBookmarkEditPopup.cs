namespace NorraTro.Peace.Code
{
    public interface IBookmarkEditPopupLoader
    {
        void ShowPopup(BookmarkEditPopup reference);
    }
}
