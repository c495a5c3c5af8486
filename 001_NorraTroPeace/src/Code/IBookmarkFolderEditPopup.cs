namespace NorraTro.Peace.Code
{
    public interface IBookmarkFolderEditPopupLoader
    {
        void ShowPopup(BookmarkFolderEditPopup reference);
    }
}
