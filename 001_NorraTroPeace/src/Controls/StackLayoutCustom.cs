/*
 * Subclasses StackLayout with an empty constructor, so behavior is StackLayout's unchanged.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class StackLayoutCustom : StackLayout
    {
        public StackLayoutCustom()
        {

        }
    }
}
