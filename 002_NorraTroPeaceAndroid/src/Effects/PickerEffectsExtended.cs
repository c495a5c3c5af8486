/*
 * Replaces the tap behaviour of a Forms Picker that carries PickerEffects with an Android
 * AlertDialog list. OnAttached stores the PickerEffects instance and subscribes to the native
 * control's Click, and each click runs EditPicker. EditPicker builds a dialog from the picker's
 * title and items, writes the chosen index back through SetValueFromRenderer, and marks the
 * element focused while the dialog is up. The pickerDialog field holds the open dialog and is
 * cleared on dismiss, so only one dialog is shown at a time.
 */
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AlertDialogBuilder = Android.App.AlertDialog.Builder;
using FPicker = Xamarin.Forms.Picker;
using FVisualElement = Xamarin.Forms.VisualElement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NorraTro.Peace.Effects;

[assembly: Xamarin.Forms.ResolutionGroupName("NorraTroPeaceAppEffects")]
[assembly: Xamarin.Forms.ExportEffect(typeof(NorraTro.Peace.Droid.Effects.PickerEffectsExtended), "PickerEffects")]

namespace NorraTro.Peace.Droid.Effects
{
    public class PickerEffectsExtended : PlatformEffect
    {
        /// <summary>
        /// The open dialog, or null when none is showing; EditPicker does nothing while it is
        /// non-null.
        /// </summary>
        private global::Android.App.AlertDialog pickerDialog;
        /// <summary>
        /// The PickerEffects instance found on the element; it supplies the cancel button's text.
        /// </summary>
        private PickerEffects effect;

        protected override void OnAttached()
        {
            try
            {
                if (Element != null && Control != null)
                {
                    // FirstOrDefault returns null when the element has no PickerEffects, and then
                    // no click handler is attached.
                    effect = (PickerEffects)Element.Effects.FirstOrDefault(e => e is PickerEffects);

                    if (effect != null)
                    {
                        if (Control != null)
                        {
                            if (Element is FPicker)
                            {
                                Control.Click -= Control_Click;

                                Control.Click += Control_Click;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        void Control_Click(object sender, System.EventArgs e)
        {
            EditPicker();
        }

        void EditPicker()
        {
            try
            {
                {
                    var PickerControl = Element as FPicker;

                    // This guard stops a second click from stacking another dialog on top of the
                    // first.
                    if (pickerDialog == null && PickerControl != null)
                    {
                        var activity = Xamarin.Essentials.Platform.CurrentActivity;

                        if (activity != null)
                        {
                            using (AlertDialogBuilder alertBuilder = new AlertDialogBuilder(activity))
                            {
                                // Without a set TitleColor the plain title is used; otherwise the
                                // title is wrapped in a span coloured across its full length. A
                                // null Title falls back to a string resource.
                                if (!PickerControl.IsSet(FPicker.TitleColorProperty))
                                {
                                    alertBuilder.SetTitle(
                                        PickerControl.Title == null
                                            ? global::Data.StringResources.GetString16()
                                            : PickerControl.Title);
                                }
                                else
                                {
                                    SpannableString headerString = new SpannableString(
                                        PickerControl.Title == null
                                            ? global::Data.StringResources.GetString16()
                                            : PickerControl.Title);

                                    headerString.SetSpan(new ForegroundColorSpan(PickerControl.TitleColor.ToAndroid()), 0,
                                        headerString.Length(), SpanTypes.ExclusiveExclusive);

                                    alertBuilder.SetTitle(headerString);
                                }

                                string[] itemsForList = PickerControl.Items.ToArray();

                                // ee.Which is the index of the tapped row in itemsForList. That
                                // array keeps the order of the picker's Items, so the index is
                                // stored directly as SelectedIndex.
                                alertBuilder.SetItems(itemsForList, (sender, ee) =>
                                {
                                    ((IElementController)PickerControl).SetValueFromRenderer(FPicker.SelectedIndexProperty, ee.Which);
                                });
                                alertBuilder.SetNegativeButton(effect.ButtonTitle, (s, args) => { });
                                ((IElementController)PickerControl).SetValueFromRenderer(FVisualElement.IsFocusedPropertyKey, true);
                                pickerDialog = alertBuilder.Create();
                            }
                            pickerDialog.SetCanceledOnTouchOutside(true);

                            // Dismiss fires for a selection, a cancel and a touch outside alike.
                            // It clears focus and resets pickerDialog so the next click can open a
                            // new dialog.
                            pickerDialog.DismissEvent += (s, ev) =>
                            {
                                ((IElementController)PickerControl)?.SetValueFromRenderer(FVisualElement.IsFocusedPropertyKey, false);
                                pickerDialog?.Dispose();
                                pickerDialog = null;
                            };

                            pickerDialog.Show();
                        }
                    }
                }
            }
            catch { }
        }

        protected override void OnDetached()
        {
            try
            {
                Control.Click -= Control_Click;
            }
            catch { }
        }
    }
}
