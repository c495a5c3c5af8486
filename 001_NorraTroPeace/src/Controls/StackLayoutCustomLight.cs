/*
 * Subclasses StackLayout with an empty constructor, adding no members or behavior.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class StackLayoutCustomLight : StackLayout
    {
        public StackLayoutCustomLight()
        {

        }
    }
}
