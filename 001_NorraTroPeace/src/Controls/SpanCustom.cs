/*
 * Subclasses Xamarin.Forms Span with a boolean SetPadding flag that defaults to true.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class SpanCustom : Span
    {
        public bool SetPadding { get => _padding; set => _padding = value; }

        bool _padding = true;
    }
}
