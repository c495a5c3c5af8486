// The base classes that these pages' .xaml roots name and that none of their .cs files states.
namespace NorraTro.Peace.UI
{
    public partial class BookmarksLoader : BasePage { }
    public partial class Recents : BasePage { }
    public partial class SettingsLoader : BasePage { }
    public partial class ViewerAudioQueue : BasePage { }
}

namespace NorraTro.Peace.Controls
{
    public partial class RecitersPopup : Rg.Plugins.Popup.Pages.PopupPage { }
    public partial class SearchPopup : Rg.Plugins.Popup.Pages.PopupPage { }
    public partial class TabOrderPopup : Rg.Plugins.Popup.Pages.PopupPage { }
}
