// Stand-in for PanCardView: a cards view is an absolute layout holding its own views (arrows, indicators, labels) and the card of
// the selected item, made from ItemTemplate; setting SelectedIndex shows another card and raises ItemAppearing. The device moves
// between cards by tapping what the page wires to SelectedIndex (the arrow controls, the card).
using System.Collections;
using System.Globalization;
using System.Linq;
using PanCardView.Enums;
using PanCardView.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PanCardView
{
    public delegate void CardsViewItemAppearingHandler(CardsView view, ItemAppearingEventArgs args);

    public class CardsView : AbsoluteLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).ShowCard(InteractionType.User));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).ShowCard(InteractionType.User));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0,
            coerceValue: (b, v) => ((CardsView)b).Normalize((int)v),
            propertyChanged: (b, o, n) => ((CardsView)b).ShowCard(InteractionType.User));
        public static readonly BindableProperty IsCyclicalProperty = BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        View card;

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public bool IsCyclical { get => (bool)GetValue(IsCyclicalProperty); set => SetValue(IsCyclicalProperty, value); }
        public int ItemsCount => ItemsSource?.Count ?? 0;
        public object SelectedItem => SelectedIndex >= 0 && SelectedIndex < ItemsCount ? ItemsSource[SelectedIndex] : null;

        public event CardsViewItemAppearingHandler ItemAppearing;

        // an index past either end goes round when the view is cyclical, else stops at the end
        int Normalize(int index)
        {
            int count = ItemsCount;
            if (count == 0) return index;
            if (IsCyclical) return ((index % count) + count) % count;
            return index < 0 ? 0 : index >= count ? count - 1 : index;
        }

        void ShowCard(InteractionType type)
        {
            if (card != null) { Children.Remove(card); card = null; }
            var item = SelectedItem;
            if (item == null || ItemTemplate == null) return;
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            card = content as View ?? (content as ViewCell)?.View;
            if (card != null)
            {
                card.BindingContext = item;
                Children.Insert(0, card);
            }
            ItemAppearing?.Invoke(this, new ItemAppearingEventArgs(SelectedIndex, item, type));
        }
    }

    public class CarouselView : CardsView
    {
        public CarouselView() { IsCyclical = true; }
    }

    public class CoverFlowView : CarouselView { }
}

namespace PanCardView.EventArgs
{
    public class ItemAppearingEventArgs : System.EventArgs
    {
        public ItemAppearingEventArgs(int index, object item, InteractionType type) { Index = index; Item = item; Type = type; }
        public int Index { get; }
        public object Item { get; }
        public InteractionType Type { get; }
    }
}

namespace PanCardView.Enums
{
    public enum InteractionType { User, Gesture, Auto }
}

// the carousel's pan and auto-play processors: the project only declares fields of these types; nothing pans or plays here
namespace PanCardView.Processors
{
    public class CarouselViewPanInteractionProcessor { }
    public class CarouselViewAutoPlayProcessor { }
}

namespace PanCardView.Controls
{
    // the row of dots under the cards: the device shows "selected/count" of the cards view it is in
    public class IndicatorsControl : StackLayout, IScreenText
    {
        public static readonly BindableProperty SelectedIndicatorStyleProperty = BindableProperty.Create(nameof(SelectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl), null);
        public static readonly BindableProperty UnselectedIndicatorStyleProperty = BindableProperty.Create(nameof(UnselectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl), null);

        public Style SelectedIndicatorStyle { get => (Style)GetValue(SelectedIndicatorStyleProperty); set => SetValue(SelectedIndicatorStyleProperty, value); }
        public Style UnselectedIndicatorStyle { get => (Style)GetValue(UnselectedIndicatorStyleProperty); set => SetValue(UnselectedIndicatorStyleProperty, value); }

        string IScreenText.ScreenText
        {
            get
            {
                var cards = Parent as CardsView;
                return cards == null || cards.ItemsCount == 0 ? null
                    : (cards.SelectedIndex + 1).ToString(CultureInfo.InvariantCulture) + "/" + cards.ItemsCount.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    // the previous / next arrows: plain views showing their image; the page's gestures on them move the cards
    public abstract class ArrowControl : ContentView
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ArrowControl), null);
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    }

    public class LeftArrowControl : ArrowControl { }
    public class RightArrowControl : ArrowControl { }
}
