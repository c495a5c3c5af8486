/*
 * Attaches a picker routing effect that carries a done-button caption. Setting the DoneButtonText
 * attached property on a view swaps the first PickerEffects in that view's Effects for a new one
 * built with the new text. The effect is resolved by the name
 * NorraTroPeaceAppEffects.PickerEffects.
 */
using Xamarin.Forms;
using System.Linq;
using NorraTro.Peace.Code;
using System;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.Effects
{
    public class PickerEffects : RoutingEffect
    {
        public string ButtonTitle { get; set; }

        /// <summary>
        /// ButtonTitle is assigned only here, so changing the caption means creating a new effect
        /// instance.
        /// </summary>
        public PickerEffects(string buttonTitle) : base($"NorraTroPeaceAppEffects.{nameof(PickerEffects)}")
        {
            try
            {
                ButtonTitle = buttonTitle;
            }
            catch { }
        }

        /// <summary>
        /// The default is an empty string, and the change callback runs only when a value differing
        /// from the current one is set, so a view where this is never set gets no effect.
        /// </summary>
        public static BindableProperty DoneButtonTextProperty = BindableProperty.CreateAttached(
            "DoneButtonText",
            typeof(string),
            typeof(PickerEffects),
            string.Empty,
            propertyChanged: OnDoneButtonTextPropertyChanged
            );

        public static string GetDoneButtonText(BindableObject element)
        {
            // If reading throws, the value Utilities.GetResourceLng returns for the key "OkAlert"
            // is returned instead.
            try { return (string)element.GetValue(DoneButtonTextProperty); }
            catch { return Utilities.GetResourceLng("OkAlert", null); }
        }

        private static void OnDoneButtonTextPropertyChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                // string.Format turns a null value into an empty string. A bindable that is not a
                // View arrives as null, so the Effects access in the overload throws and is
                // logged.
                OnDoneButtonTextPropertyChanged(bindable as View, string.Format("{0}", newColor));
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, GetCurrentMethod());
            }
        }

        private static void OnDoneButtonTextPropertyChanged(View view, string buttonText)
        {
            try
            {
                // Only the first PickerEffects is removed before the replacement is added. For
                // example, setting "Done" and then "Close" leaves the effect holding ButtonTitle
                // "Close".
                var effectToRemove = view.Effects.FirstOrDefault(e => e is PickerEffects) as PickerEffects;
                if (effectToRemove != null)
                    view.Effects.Remove(effectToRemove);

                view.Effects.Add(new PickerEffects(buttonText));
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, GetCurrentMethod());
            }
        }
    }
}
