/*
 * Declares two Span subclasses that add nothing beyond distinct type identities.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class SpanDescription : Span
    {
    }
    public class SpanDescriptionNormal : Span
    {
    }

}
