/*
 * A routing effect that resolves to the platform effect registered under this group-qualified
 * name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class ImageButtonRoutingEffect : RoutingEffect
    {
        public ImageButtonRoutingEffect()
            : base("NorraTroPeaceAppEffects.ImageButtonRoutingEffect")
        {
        }
    }
}
