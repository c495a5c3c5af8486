/*
 * Android renderer for EditorCustom that applies the element's flags to the native edit text once
 * it is created: centred text, select-all on focus, and no soft keyboard. In the dark theme it
 * also tints the field's background with a colour read from the app resources. The settings are
 * applied in OnElementChanged, and any exception is swallowed so the editor still renders with
 * default styling.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using StringResources = global::Data.StringResources;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.EditorCustom), typeof(NorraTro.Peace.Droid.Renderer.EditorRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class EditorRendererExtended : EditorRenderer
    {
        public EditorRendererExtended(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (Control == null || Element == null)
                {
                    return;
                }

                EditorCustom customEditor = Element as EditorCustom;
                if (customEditor != null)
                {
                    if (customEditor.CenterAlign)
                    {
                        Control.TextAlignment = Android.Views.TextAlignment.Center;
                        Control.Gravity = GravityFlags.Center;
                    }

                    if (customEditor.SelectAllText)
                    {
                        Control.SetSelectAllOnFocus(true);
                    }

                    if (customEditor.HideKeyboard)
                    {
                        Control.ShowSoftInputOnFocus = false;
                        // With HideKeyboard set, focusing the field does not open the soft
                        // keyboard, and the input type is set to none.
                        Control.InputType = InputTypes.Null;
                    }

                    if (Constants.AppThemer == Themer.Dark)
                    {
                        // The hex colour string comes from the app's resource lookup. An invalid
                        // value throws, and the catch leaves the default look.
                        Android.Graphics.Color color = Xamarin.Forms.Color.FromHex(Utilities.GetResource(StringResources.GetString186())).ToAndroid();
                        // API 21 and later support background tint lists. Older versions recolour
                        // the background drawable with a SrcAtop colour filter instead.
                        if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                        {
                            Control.BackgroundTintList = ColorStateList.ValueOf(color);
                        }
                        else
                        {
                            Control.Background.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
