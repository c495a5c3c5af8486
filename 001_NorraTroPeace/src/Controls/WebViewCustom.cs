/*
 * A WebView subclass that adds two bindable bool properties, AllowContentAccess and
 * AllowFileAccess, and two public layout fields.
 */
using NorraTro.Peace.Code;

using VelraVan.Code;

using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    public class WebViewCustom : WebView
    {
        public View outerLayout;
        public StackLayout innerLayout;

        /// <summary>
        /// Each property is backed by a BindableProperty with a TwoWay default binding mode, so a
        /// change made on the view is written back to the bound source.
        /// </summary>
        public static BindableProperty AllowContentAccessProperty =
            BindableProperty.Create(nameof(AllowContentAccess), typeof(bool), typeof(WebViewCustom), null, BindingMode.TwoWay);
        public bool AllowContentAccess
        {
            get => (bool)GetValue(AllowContentAccessProperty);
            set => SetValue(AllowContentAccessProperty, value);
        }

        public static BindableProperty AllowFileAccessProperty =
            BindableProperty.Create(nameof(AllowFileAccess), typeof(bool), typeof(WebViewCustom), null, BindingMode.TwoWay);
        public bool AllowFileAccess
        {
            get => (bool)GetValue(AllowFileAccessProperty);
            set => SetValue(AllowFileAccessProperty, value);
        }
    }
}
