using System.Windows.Input;
using Xamarin.Forms;

namespace NorraTro.Peace.Effects
{
    // The shared side of the Android long-press effect: the command (and its parameter) that a long press on the
    // element runs, attached to the element.
    public class LongPressedEffect : RoutingEffect
    {
        public LongPressedEffect() : base("NorraTroPeaceAppEffects." + nameof(LongPressedEffect))
        {
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), null);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
    }

    // The shared side of the Android tap effect: the command (and its parameter) that a tap on the element runs.
    public class ShortPressedEffect : RoutingEffect
    {
        public ShortPressedEffect() : base("NorraTroPeaceAppEffects." + nameof(ShortPressedEffect))
        {
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(ShortPressedEffect), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(ShortPressedEffect), null);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
    }
}
