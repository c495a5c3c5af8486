/*
 * Android side of the shared ShortPressedEffect. On attach it makes the native control clickable,
 * or the container when there is no control, and on each click runs the element's
 * ShortPressedEffect command with its command parameter. IsAttached keeps attach and detach
 * paired, so repeated calls do nothing, and detach turns clickability back off. Exceptions in all
 * three handlers are discarded.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(NorraTro.Peace.Droid.Effects.ShortPressedEffectExtended), "ShortPressedEffect")]

namespace NorraTro.Peace.Droid.Effects
{
    public class ShortPressedEffectExtended : PlatformEffect
    {
        /// <summary>
        /// Set after subscribing and cleared after unsubscribing; both OnAttached and OnDetached
        /// check it.
        /// </summary>
        bool IsAttached;

        public static void Initialize()
        {
        }

        public ShortPressedEffectExtended()
        {
        }

        protected override void OnAttached()
        {
            try
            {
                if (!IsAttached)
                {
                    if (Control != null)
                    {
                        Control.Clickable = true;

                        // Unsubscribing first guarantees a single handler, so one click never runs
                        // the command twice.
                        Control.Click -= Control_Click;

                        Control.Click += Control_Click;
                    }
                    else
                    {
                        Container.Clickable = true;

                        Container.Click -= Control_Click;

                        Container.Click += Control_Click;
                    }
                    IsAttached = true;
                }
            }
            catch { }
        }

        void Control_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Element != null)
                {
                    // The command is looked up on each click, so a command bound later still
                    // applies; a null command is ignored.
                    ShortPressedEffect.GetCommand(Element)?.Execute(ShortPressedEffect.GetCommandParameter(Element));
                }
            }
            catch { }
        }

        protected override void OnDetached()
        {
            try
            {
                if (IsAttached)
                {
                    if (Control != null)
                    {
                        Control.Clickable = false;

                        Control.Click -= Control_Click;
                    }
                    else
                    {
                        Container.Clickable = false;

                        Container.Click -= Control_Click;
                    }
                    IsAttached = false;
                }
            }
            catch { }
        }
    }
}
