/*
 * Two ImageButton subclasses that add no behaviour, only distinct types.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class ImageButtonCustom : ImageButton
    {
    }

    public class ImageButtonCustomThm : ImageButton
    {
    }
}
