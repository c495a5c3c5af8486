/*
 * Android side of the shared LongPressedEffect. On attach it makes the native control
 * long-clickable, or the container when there is no control, and routes each long click to the
 * command stored on the Forms element, passing the element's command parameter. The IsAttached
 * flag stops a second subscription and makes detach undo only what attach did. All three handlers
 * discard exceptions.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(NorraTro.Peace.Droid.Effects.LongPressedEffectExtended), "LongPressedEffect")]

namespace NorraTro.Peace.Droid.Effects
{
    public class LongPressedEffectExtended : PlatformEffect
    {
        /// <summary>
        /// True between a completed OnAttached and the next OnDetached; both methods check it, so
        /// repeated calls do nothing.
        /// </summary>
        bool IsAttached;

        public static void Initialize()
        {
        }

        public LongPressedEffectExtended()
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
                        Control.LongClickable = true;

                        // Removing the handler before adding it leaves exactly one subscription,
                        // even if the handler was already hooked.
                        Control.LongClick -= Control_LongClick;

                        Control.LongClick += Control_LongClick;
                    }
                    else
                    {
                        Container.LongClickable = true;

                        Container.LongClick -= Control_LongClick;

                        Container.LongClick += Control_LongClick;
                    }
                    IsAttached = true;
                }
            }
            catch { }
        }

        void Control_LongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            try
            {
                if (Element != null)
                {
                    // The command and its parameter are read at press time, so values set on the
                    // attached properties after attaching still apply; a null command is skipped.
                    LongPressedEffect.GetCommand(Element)?.Execute(LongPressedEffect.GetCommandParameter(Element));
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
                        Control.LongClickable = false;

                        Control.LongClick -= Control_LongClick;
                    }
                    else
                    {
                        Container.LongClickable = false;

                        Container.LongClick -= Control_LongClick;
                    }
                    IsAttached = false;
                }
            }
            catch { }
        }
    }
}
