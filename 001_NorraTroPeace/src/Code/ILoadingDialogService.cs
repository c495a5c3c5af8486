namespace NorraTro.Peace.Code
{
    public interface ILoadingDialogService
    {
        void ShowLoadingPage();

        void HideLoadingPage();
    }
}
