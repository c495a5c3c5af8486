/*
 * Extends the Xamarin.Forms picker with two boolean settings: a plain centering flag, and a
 * bindable switch that defaults to false and is stored through the BindableObject value system.
 */
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class PickerCustom : Picker
	{
       /// <summary>
       /// An ordinary auto-property, so it cannot be data-bound and raises no change notification.
       /// </summary>
       public bool AlignTextCenter { get; set; }

        public bool PickerCustomRendererActivation
        {
            get { return (bool)GetValue(PickerCustomRendererActivationProperty); }
            set { SetValue(PickerCustomRendererActivationProperty, value); }
        }


        public static readonly BindableProperty PickerCustomRendererActivationProperty =
            BindableProperty.Create(nameof(PickerCustomRendererActivation), typeof(bool), typeof(SearchBar), false);
    }
}
