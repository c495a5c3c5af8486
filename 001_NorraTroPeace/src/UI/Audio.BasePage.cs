namespace NorraTro.Peace.UI
{
    public partial class Audio : BasePage
    {
    }
}
