// Stand-in for namespaces of Syncfusion, Xamarin.CommunityToolkit, PanCardView and Plugin.DeviceInfo
// that the project imports (`using`) but takes no type from: each holds one empty class so that the import compiles.
namespace Syncfusion.SfListView.XForms { public static class SfListViewNamespace { } }
namespace Syncfusion.SfProgressBar.XForms { public static class SfProgressBarNamespace { } }
namespace Syncfusion.XForms.Core { public static class CoreNamespace { } }
namespace Syncfusion.Data.Extensions { public static class DataExtensionsNamespace { } }
namespace Xamarin.CommunityToolkit.UI.Views { public static class ToolkitViewsNamespace { } }
namespace Xamarin.CommunityToolkit.Helpers { public static class ToolkitHelpersNamespace { } }
namespace Xamarin.CommunityToolkit.Extensions { public static class ToolkitExtensionsNamespace { } }
namespace PanCardView.Extensions { public static class CardsExtensionsNamespace { } }
namespace Plugin.DeviceInfo { public static class DeviceInfoNamespace { } }
