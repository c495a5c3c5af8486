/*
 * Extends the Xamarin.Forms search bar with three boolean switches: two stored as bindable
 * properties that default to false with one-way binding, and one plain property that defaults to
 * true. The class itself only stores these values and never reads them.
 */
using System;
using System.Runtime.CompilerServices;

namespace NorraTro.Peace.Controls
{
    public class SearchBarCustom : Xamarin.Forms.SearchBar
    {
        public static readonly Xamarin.Forms.BindableProperty SearchBarCustomRendererActivationProperty = Xamarin.Forms.BindableProperty.Create("SearchBarCustomRendererActivation", typeof(System.Boolean), typeof(Xamarin.Forms.SearchBar), false, Xamarin.Forms.BindingMode.OneWay, propertyChanged: null, validateValue: null, propertyChanging: null, coerceValue: null, defaultValueCreator: null);
        public static readonly Xamarin.Forms.BindableProperty SearchBarClearAutoFocusOnStartProperty = Xamarin.Forms.BindableProperty.Create("SearchBarClearAutoFocusOnStart", typeof(System.Boolean), typeof(Xamarin.Forms.SearchBar), false, Xamarin.Forms.BindingMode.OneWay, propertyChanged: null, validateValue: null, propertyChanging: null, coerceValue: null, defaultValueCreator: null);
        /// <summary>
        /// This is a plain field rather than a bindable property, so bindings cannot target
        /// ShowSearchIcon and setting it raises no property-change notification.
        /// </summary>
        private System.Boolean showSearchIcon = true;

        public System.Boolean ShowSearchIcon
        {
            get
            {
                return showSearchIcon;
            }
            set
            {
                showSearchIcon = value;
            }
        }
        public System.Boolean SearchBarCustomRendererActivation
        {
            get
            {
                // The unboxing cast always finds a bool, because the property was created with a
                // bool type and a false default, so an unset value reads as false rather than
                // null.
                return ((System.Boolean)(base.GetValue(SearchBarCustomRendererActivationProperty)));
            }
            set
            {
                base.SetValue(SearchBarCustomRendererActivationProperty, value);
            }
        }
        public System.Boolean SearchBarClearAutoFocusOnStart
        {
            get
            {
                return ((System.Boolean)(base.GetValue(SearchBarClearAutoFocusOnStartProperty)));
            }
            set
            {
                base.SetValue(SearchBarClearAutoFocusOnStartProperty, value);
            }
        }
    }
}
