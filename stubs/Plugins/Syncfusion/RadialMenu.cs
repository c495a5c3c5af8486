// Stand-in for Syncfusion.SfRadialMenu.XForms: the radial menu is a plain view; the device's tap opens it (Opening, Opened),
// its items then show under it, and a tap on an item runs its Command and ItemTapped and closes the menu (Closing, Closed).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.SfRadialMenu.XForms
{
    public class OpeningEventArgs : CancelEventArgs { }
    public class OpenedEventArgs : EventArgs { }
    public class ClosingEventArgs : CancelEventArgs { }
    public class ClosedEventArgs : EventArgs { }

    public class DragEndEventArgs : EventArgs
    {
        public DragEndEventArgs(Point oldValue, Point newValue) { OldValue = oldValue; NewValue = newValue; }
        public Point OldValue { get; }
        public Point NewValue { get; }
    }

    [ContentProperty(nameof(Items))]
    public class SfRadialMenu : View, IScreenText
    {
        public static readonly BindableProperty PointProperty = BindableProperty.Create(nameof(Point), typeof(Point), typeof(SfRadialMenu), default(Point));
        public static readonly BindableProperty CenterButtonTextProperty = BindableProperty.Create(nameof(CenterButtonText), typeof(string), typeof(SfRadialMenu), null);

        public Point Point { get => (Point)GetValue(PointProperty); set => SetValue(PointProperty, value); }
        public string CenterButtonText { get => (string)GetValue(CenterButtonTextProperty); set => SetValue(CenterButtonTextProperty, value); }
        public ObservableCollection<SfRadialMenuItem> Items { get; } = new ObservableCollection<SfRadialMenuItem>();
        private bool isOpen;
        public bool IsOpen { get => isOpen; set { if (value) Show(); else Close(); } }

        public event EventHandler<OpeningEventArgs> Opening;
        public event EventHandler<OpenedEventArgs> Opened;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ClosedEventArgs> Closed;
        public event EventHandler<DragEndEventArgs> DragEnd;

        // the device's tap on the menu's centre
        public void SendTapped()
        {
            if (IsOpen) Close();
            else Show();
        }

        // the items are in the tree (shown, tappable) while the menu is open
        public void Show()
        {
            if (IsOpen) return;
            var args = new OpeningEventArgs();
            Opening?.Invoke(this, args);
            if (args.Cancel) return;
            isOpen = true;
            foreach (var item in Items) AddLogicalChild(item);
            Opened?.Invoke(this, new OpenedEventArgs());
        }

        public void Close()
        {
            if (!IsOpen) return;
            var args = new ClosingEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return;
            isOpen = false;
            foreach (var item in Items) RemoveLogicalChild(item);
            Closed?.Invoke(this, new ClosedEventArgs());
        }

        // the menu dragged to another place
        public void DragTo(Point point)
        {
            var old = Point;
            Point = point;
            DragEnd?.Invoke(this, new DragEndEventArgs(old, point));
        }

        string IScreenText.ScreenText => (CenterButtonText ?? string.Empty) + (IsOpen ? " (open)" : string.Empty);
    }

    public class SfRadialMenuItem : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRadialMenuItem), null);
        public static readonly BindableProperty FontIconTextProperty = BindableProperty.Create(nameof(FontIconText), typeof(string), typeof(SfRadialMenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfRadialMenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfRadialMenuItem), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string FontIconText { get => (string)GetValue(FontIconTextProperty); set => SetValue(FontIconTextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler ItemTapped;

        // the device's tap on an item of the open menu
        public void SendTapped()
        {
            ItemTapped?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            (Parent as SfRadialMenu)?.Close();
        }
    }
}
