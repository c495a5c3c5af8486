/*
 * Tints an Android switch's track and thumb from four SwitchEffects colour properties: one pair
 * for the on state and one for off. OnAttached paints the colours for the current state and
 * subscribes to CheckedChange. Every later change repaints through the same helper and copies the
 * native checked state into the Forms Switch's IsToggled. The platform Switch and the AppCompat
 * SwitchCompat get identical logic, and OnDetached removes the subscription. Colour values are
 * converted to strings and parsed with Color.FromHex on every repaint.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

[assembly: Xamarin.Forms.ExportEffect(typeof(NorraTro.Peace.Droid.Effects.SwitchEffectsExtended), "SwitchEffects")]

namespace NorraTro.Peace.Droid.Effects
{
    public class SwitchEffectsExtended : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // Nothing is attached below API level 16. OnDetached applies the same test, so
                // attach and detach stay paired.
                if ((int)Build.VERSION.SdkInt >= 16)
                {
                    if (Control is Android.Widget.Switch _Switch)
                    {
                        // Unsubscribing first keeps a single handler if OnAttached runs again.
                        _Switch.CheckedChange -= Control_CheckedChange;
                        _Switch.CheckedChange += Control_CheckedChange;

                        // Checked is read at attach time, so the first paint matches the existing
                        // state instead of waiting for a change.
                        if (_Switch.Checked == true)
                        {
                            // The property value goes through ToString before hex parsing. A null
                            // value throws at ToString, and the catch then skips the rest of the
                            // tinting.
                            this.SetSwitchDrawableColor(_Switch.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOnProperty).ToString()).ToAndroid());

                            this.SetSwitchDrawableColor(_Switch.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOnProperty).ToString()).ToAndroid());
                        }
                        else
                        {
                            this.SetSwitchDrawableColor(_Switch.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOffProperty).ToString()).ToAndroid());

                            this.SetSwitchDrawableColor(_Switch.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOffProperty).ToString()).ToAndroid());
                        }
                    }
                    else
                    {
                        // Reached only when the control is not a platform Switch; this branch
                        // mirrors the one above for SwitchCompat.
                        if (Control is SwitchCompat _SwitchCompat)
                        {
                            _SwitchCompat.CheckedChange -= Control_CheckedChange;
                            _SwitchCompat.CheckedChange += Control_CheckedChange;
                            if (_SwitchCompat.Checked == true)
                            {
                                this.SetSwitchDrawableColor(_SwitchCompat.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOnProperty).ToString()).ToAndroid());

                                this.SetSwitchDrawableColor(_SwitchCompat.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOnProperty).ToString()).ToAndroid());
                            }
                            else
                            {
                                this.SetSwitchDrawableColor(_SwitchCompat.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOffProperty).ToString()).ToAndroid());

                                this.SetSwitchDrawableColor(_SwitchCompat.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOffProperty).ToString()).ToAndroid());
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the colour as a colour filter that multiplies it into the drawable's own pixels,
        /// so the original shape and alpha are kept.
        /// </summary>
        void SetSwitchDrawableColor(Drawable drawable, Android.Graphics.Color color)
        {
            try
            {
                // API 29 and above use BlendModeColorFilter with Modulate; older levels use the
                // PorterDuff Multiply overload. Both multiply the colour into the drawable. For
                // example, a white pixel becomes exactly the given colour, while a grey pixel
                // comes out darker.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    drawable.SetColorFilter(new BlendModeColorFilter(color, BlendMode.Modulate));
                }
                else
                {
                    drawable.SetColorFilter(color, PorterDuff.Mode.Multiply);
                }
            }
            catch { }
        }

        /// <summary>
        /// e.IsChecked is the new state. It selects the on or off colour pair, and both drawables
        /// are repainted with it.
        /// </summary>
        void Control_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (Control is Android.Widget.Switch _Switch)
                {
                    if (e.IsChecked == true)
                    {
                        this.SetSwitchDrawableColor(_Switch.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOnProperty).ToString()).ToAndroid());

                        this.SetSwitchDrawableColor(_Switch.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOnProperty).ToString()).ToAndroid());
                    }
                    else
                    {
                        this.SetSwitchDrawableColor(_Switch.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOffProperty).ToString()).ToAndroid());

                        this.SetSwitchDrawableColor(_Switch.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOffProperty).ToString()).ToAndroid());
                    }
                }
                else
                {
                    if (Control is SwitchCompat _SwitchCompat)
                    {
                        if (e.IsChecked == true)
                        {
                            this.SetSwitchDrawableColor(_SwitchCompat.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOnProperty).ToString()).ToAndroid());

                            this.SetSwitchDrawableColor(_SwitchCompat.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOnProperty).ToString()).ToAndroid());
                        }
                        else
                        {
                            this.SetSwitchDrawableColor(_SwitchCompat.TrackDrawable, Color.FromHex(Element.GetValue(SwitchEffects.TrackColorOffProperty).ToString()).ToAndroid());

                            this.SetSwitchDrawableColor(_SwitchCompat.ThumbDrawable, Color.FromHex(Element.GetValue(SwitchEffects.ThumbColorOffProperty).ToString()).ToAndroid());
                        }
                    }
                }
            }
            catch { }

            // A separate try block syncs the Forms element even when tinting failed. Copying
            // Checked into IsToggled keeps the Forms Switch in step with the native one.
            try
            {
                if (Control is Android.Widget.Switch _SwitchControl)
                {
                    (Element as Xamarin.Forms.Switch).IsToggled = _SwitchControl.Checked;
                }
                else
                {
                    if (Control is SwitchCompat _SwitchCompatControl)
                    {
                        (Element as Xamarin.Forms.Switch).IsToggled = _SwitchCompatControl.Checked;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the CheckedChange handler under the same API-level test OnAttached used; tints
        /// already applied stay on the drawables.
        /// </summary>
        protected override void OnDetached()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= 16)
                {
                    if (Control is Android.Widget.Switch _Switch)
                    {
                        _Switch.CheckedChange -= Control_CheckedChange;
                    }
                    else
                    {
                        if (Control is SwitchCompat _SwitchCompat)
                        {
                            _SwitchCompat.CheckedChange -= Control_CheckedChange;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
