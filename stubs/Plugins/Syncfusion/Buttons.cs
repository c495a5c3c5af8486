// Stand-in for Syncfusion.XForms.Buttons: toggle and radio buttons are Forms buttons (the device taps them) holding IsChecked;
// a radio group is a stack layout that keeps one of its radio buttons checked and says which through CheckedChanged.
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.XForms.Buttons
{
    public class ToggleButton : Button, IScreenText
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(ToggleButton), false,
            propertyChanged: (b, o, n) => ((ToggleButton)b).StateChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);
        public static readonly BindableProperty UncheckedColorProperty = BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);

        public ToggleButton() { Clicked += (s, e) => OnTapped(); }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color CheckedColor { get => (Color)GetValue(CheckedColorProperty); set => SetValue(CheckedColorProperty, value); }
        public Color UncheckedColor { get => (Color)GetValue(UncheckedColorProperty); set => SetValue(UncheckedColorProperty, value); }

        public event EventHandler StateChanged;

        protected virtual void OnTapped() => IsChecked = !IsChecked;

        string IScreenText.ScreenText => Text + (IsChecked ? " (x)" : " ( )");
    }

    // a tap checks a radio button; only its group unchecks it
    public class SfRadioButton : ToggleButton
    {
        protected override void OnTapped() => IsChecked = true;
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(SfRadioButton previousItem, SfRadioButton currentItem) { PreviousItem = previousItem; CurrentItem = currentItem; }
        public SfRadioButton PreviousItem { get; }
        public SfRadioButton CurrentItem { get; }
    }

    public class SfRadioGroup : StackLayout
    {
        SfRadioButton checkedItem;

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        protected override void OnAdded(View view)
        {
            base.OnAdded(view);
            if (!(view is SfRadioButton button)) return;
            button.StateChanged += OnButtonStateChanged;
            if (button.IsChecked) Check(button, false);
        }

        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
            if (!(view is SfRadioButton button)) return;
            button.StateChanged -= OnButtonStateChanged;
            if (checkedItem == button) checkedItem = null;
        }

        void OnButtonStateChanged(object sender, EventArgs e)
        {
            var button = (SfRadioButton)sender;
            if (button.IsChecked && button != checkedItem) Check(button, true);
            else if (!button.IsChecked && button == checkedItem) checkedItem = null;
        }

        void Check(SfRadioButton button, bool notify)
        {
            var previous = checkedItem;
            checkedItem = button;
            foreach (var other in Children.OfType<SfRadioButton>().Where(b => b != button && b.IsChecked).ToList()) other.IsChecked = false;
            if (notify) CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(previous, button));
        }
    }
}
