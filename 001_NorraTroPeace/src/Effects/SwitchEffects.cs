/*
 * Declares five string attached properties for a Switch: off and on track colors, on and off thumb
 * colors, and a luminosity value. A SwitchEffects routing effect on the switch is kept in step
 * with them. Every change callback, when the target is a Switch, replaces the first SwitchEffects
 * in its Effects with a new instance. Each construction refreshes the shared static currentTheme
 * from the application resource "CurrentTheme". Getters return the stored value and use a fallback
 * only when reading throws, and setters log errors instead of throwing.
 */
using System;
using System.Linq;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.Effects
{
    public class SwitchEffects : RoutingEffect
    {
        /// <summary>
        /// Any failure reading the resource, such as a missing key or no current Application, is
        /// swallowed and leaves currentTheme at its previous value. The field is static, so every
        /// instance and GetLuminosity share it.
        /// </summary>
        public SwitchEffects() : base($"NorraTroPeaceAppEffects.{nameof(SwitchEffects)}")
        {
            try
            {
                currentTheme = Application.Current.Resources["CurrentTheme"].ToString();
            }
            catch { }
        }

        #region Track OFF
        /// <summary>
        /// The default literal differs from the resource GetTrackColorOff falls back to. A switch
        /// with this unset therefore reads the literal, not Orange500Color.
        /// </summary>
        public static readonly BindableProperty TrackColorOffProperty = BindableProperty.CreateAttached(
            "TrackColorOff",
            typeof(string),
            typeof(SwitchEffects),
            defaultValue: "#fdb8c0",
            propertyChanged: OnTrackColorOffChanged);

        public static string GetTrackColorOff(BindableObject view)
        {
            try { return (string)view.GetValue(TrackColorOffProperty); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            // This is reached only after GetValue has thrown and the exception has been logged.
            return GetResource("Orange500Color");
        }

        public static void SetTrackColorOff(BindableObject view, string color)
        {
            try { view.SetValue(TrackColorOffProperty, color); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        #endregion

        #region Track ON
        /// <summary>
        /// This uses the same default literal as TrackColorOff, so an unset switch reads identical
        /// on and off track values.
        /// </summary>
        public static readonly BindableProperty TrackColorOnProperty = BindableProperty.CreateAttached(
            "TrackColorOn",
            typeof(string),
            typeof(SwitchEffects),
            defaultValue: "#fdb8c0",
            propertyChanged: OnTrackColorOnChanged);

        public static string GetTrackColorOn(BindableObject view)
        {
            try { return (string)view.GetValue(TrackColorOnProperty); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            // As in the other getters, the resource fallback applies only when GetValue throws,
            // never for an unset property.
            return GetResource("Orange200Color");
        }

        public static void SetTrackColorOn(BindableObject view, string color)
        {
            try { view.SetValue(TrackColorOnProperty, color); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        #endregion

        #region Thumb ON
        public static readonly BindableProperty ThumbColorOnProperty = BindableProperty.CreateAttached(
            "ThumbColorOn",
            typeof(string),
            typeof(SwitchEffects),
            defaultValue: "#fea1ab",
            propertyChanged: OnThumbColorOnChanged);

        public static string GetThumbColorOn(BindableObject view)
        {
            try { return (string)view.GetValue(ThumbColorOnProperty); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            return GetResource("Orange300Color");
        }

        public static void SetThumbColorOn(BindableObject view, string color)
        {
            try { view.SetValue(ThumbColorOnProperty, color); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        #endregion

        #region Thumb OFF
        public static readonly BindableProperty ThumbColorOffProperty = BindableProperty.CreateAttached(
            "ThumbColorOff",
            typeof(string),
            typeof(SwitchEffects),
            defaultValue: "#fe939c",
            propertyChanged: OnThumbColorOffChanged);

        public static string GetThumbColorOff(BindableObject view)
        {
            try { return (string)view.GetValue(ThumbColorOffProperty); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            return GetResource("Orange400Color");
        }

        public static void SetThumbColorOff(BindableObject view, string color)
        {
            try { view.SetValue(ThumbColorOffProperty, color); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        #endregion

        #region Brilliance
        /// <summary>
        /// Static initializers run in textual order, so this field already holds the DARK enum name
        /// when LuminosityProperty is created. That default is captured once, so later constructor
        /// updates to currentTheme change only the GetLuminosity fallback.
        /// </summary>
        private static string currentTheme = $"{ThemeType.DARK}";

        public static readonly BindableProperty LuminosityProperty = BindableProperty.CreateAttached(
            "Luminosity",
            typeof(string),
            typeof(SwitchEffects),
            defaultValue: currentTheme,
            propertyChanged: OnLuminosityChanged);

        /// <summary>
        /// This returns the set value or the captured default. The live currentTheme is returned
        /// only if GetValue throws.
        /// </summary>
        public static string GetLuminosity(BindableObject view)
        {
            try { return (string)view.GetValue(LuminosityProperty); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
            return currentTheme;
        }

        public static void SetLuminosity(BindableObject view, string color)
        {
            try { view.SetValue(LuminosityProperty, color); }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
        #endregion

        /// <summary>
        /// This runs only when a set actually changes the stored value, and a bindable that is not
        /// a Switch is ignored.
        /// </summary>
        private static void OnTrackColorOffChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                if (!(bindable is Switch switchView)) return;
                // Removing and re-adding gives the switch a fresh instance whose constructor
                // re-reads CurrentTheme. Only the first SwitchEffects found is replaced.
                var effect = switchView.Effects.FirstOrDefault(e => e is SwitchEffects);
                if (effect == null) switchView.Effects.Add(new SwitchEffects());
                else
                {
                    switchView.Effects.Remove(effect);
                    switchView.Effects.Add(new SwitchEffects());
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        /// <summary>
        /// Same replace-first-SwitchEffects steps as OnTrackColorOffChanged, triggered by
        /// TrackColorOn.
        /// </summary>
        private static void OnTrackColorOnChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                if (!(bindable is Switch switchView)) return;
                var effect = switchView.Effects.FirstOrDefault(e => e is SwitchEffects);
                if (effect == null) switchView.Effects.Add(new SwitchEffects());
                else
                {
                    switchView.Effects.Remove(effect);
                    switchView.Effects.Add(new SwitchEffects());
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        /// <summary>
        /// Same replacement steps, triggered by ThumbColorOn.
        /// </summary>
        private static void OnThumbColorOnChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                if (!(bindable is Switch switchView)) return;
                var effect = switchView.Effects.FirstOrDefault(e => e is SwitchEffects);
                if (effect == null) switchView.Effects.Add(new SwitchEffects());
                else
                {
                    switchView.Effects.Remove(effect);
                    switchView.Effects.Add(new SwitchEffects());
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        /// <summary>
        /// Same replacement steps, triggered by ThumbColorOff.
        /// </summary>
        private static void OnThumbColorOffChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                if (!(bindable is Switch switchView)) return;
                var effect = switchView.Effects.FirstOrDefault(e => e is SwitchEffects);
                if (effect == null) switchView.Effects.Add(new SwitchEffects());
                else
                {
                    switchView.Effects.Remove(effect);
                    switchView.Effects.Add(new SwitchEffects());
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }

        /// <summary>
        /// For Luminosity, the fresh instance also reloads the shared currentTheme, which changes
        /// what GetLuminosity returns on a read failure.
        /// </summary>
        private static void OnLuminosityChanged(BindableObject bindable, object oldColor, object newColor)
        {
            try
            {
                if (!(bindable is Switch switchView)) return;
                var effect = switchView.Effects.FirstOrDefault(e => e is SwitchEffects);
                if (effect == null) switchView.Effects.Add(new SwitchEffects());
                else
                {
                    switchView.Effects.Remove(effect);
                    switchView.Effects.Add(new SwitchEffects());
                }
            }
            catch (Exception exc) { Utilities.WriteLog(exc, GetCurrentMethod()); }
        }
    }
}
