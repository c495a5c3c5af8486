/*
 * Button subclass that exposes a SetZeroPadding flag as a property.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class ButtonCustom : Button
    {
        private bool LL;
        public bool SetZeroPadding { get { return LL; } set { LL = value; } }
    }
}
