/*
 * Subclasses TabbedPage without adding members, giving only a distinct type.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class TabbedPageCustom : TabbedPage
    {
    }
}
