/*
 * Builds one recents row entirely in code as a one-row Grid: a small icon in the first column and
 * a horizontal StackLayout in the second, holding an image button, several bound labels and a
 * trailing image. Binding paths, resource keys and layout strings all come from StringTable, and
 * font family and size come from bindings produced by TranslateExtension. Tapping the row, tapping
 * the title and clicking the button all go to the same Owner handler, each with its command
 * parameter bound from the same path. Most labels report size changes to Owner.OnLabelSizeChanged.
 */
using Localization;
using NorraTro.Peace.Code;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RecentsView : ContentView
	{
		private sealed partial class RecentsClosure
		{
			/// <summary>
			/// Runs the markup extension directly with a null service provider, so each call
			/// returns a new BindingBase for the given localization key.
			/// </summary>
			private static BindingBase Translate(string text)
			{
				return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
			}

			/// <summary>
			/// Each call builds a separate tree with its own name scope and its own event
			/// subscriptions on Owner. The result is typed object but is always the root Grid.
			/// </summary>
			internal object BuildLayout()
			{
				// Both converters are created once here and reused for every conversion in this
				// method.
				var gridLengthConverter = new GridLengthTypeConverter();
				var visibilityConverter = new VisualElement.VisibilityConverter();

				var grid = new Grid();
				// Giving the grid its own scope means the button's registered name resolves within
				// this row, so repeated rows do not clash.
				var nameScope = new NameScope();
				NameScope.SetNameScope(grid, nameScope);

				// The button is created this early so it can be registered by name; the rest of
				// its setup happens when it is added to the stack.
				var openButton = new ImageButtonCustom();
				((INameScope)nameScope).RegisterName(StringTable.RecentsOpenButtonName(), openButton);
				// StyleId takes the registered name only when nothing has set it already.
				if (openButton.StyleId == null)
				{
					openButton.StyleId = StringTable.RecentsOpenButtonName();
				}

				grid.Padding = new Thickness(5d, 0d, 5d, 0d);
				grid.RowSpacing = 0d;
				grid.ColumnSpacing = 0d;

				// A tap anywhere on the row goes to the same handler as the button and title, and
				// passes the same bound command parameter.
				var rowTap = new TapGestureRecognizer();
				rowTap.Tapped += Owner.RefreshOnLongPnt;
				rowTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, StringTable.GetString80());
				grid.GestureRecognizers.Add(rowTap);

				// Row height and column widths are parsed from invariant strings, so a string that
				// is not a valid grid length makes the conversion throw while the row is being
				// built.
				grid.RowDefinitions.Add(new RowDefinition
				{
					Height = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.RecentsRowHeight())
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.RecentsIconColumnWidth())
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.GetString75())
				});

				// Leading icon
				var icon = new Image();
				Grid.SetRow(icon, 0);
				Grid.SetColumn(icon, 0);
				// A dynamic resource keeps the image source tied to the resource key, so the icon
				// updates if the resource is replaced later.
				icon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt899());
				icon.HeightRequest = 16d;
				icon.WidthRequest = 16d;
				icon.SetBinding(VisualElement.IsVisibleProperty, StringTable.RecentsIconVisiblePath());
				icon.VerticalOptions = LayoutOptions.Center;
				icon.SetValue(AutomationProperties.NameProperty, StringTable.RecentsIconAutomationName());
				grid.Children.Add(icon);

				// Column 1 holds every other element, laid out left to right in the order they are
				// added below.
				var row = new StackLayout();
				Grid.SetRow(row, 0);
				Grid.SetColumn(row, 1);
				row.Orientation = StackOrientation.Horizontal;
				row.HorizontalOptions = LayoutOptions.FillAndExpand;
				row.VerticalOptions = LayoutOptions.Center;

				// Open button
				openButton.SetDynamicResource(ImageButton.SourceProperty, StringTable.StringAt874());
				openButton.HeightRequest = 20d;
				openButton.WidthRequest = 20d;
				// Clicks share the handler used by both tap recognizers, and the command parameter
				// lets that handler tell which item was chosen.
				openButton.Clicked += Owner.RefreshOnLongPnt;
				openButton.SetBinding(ImageButton.CommandParameterProperty, StringTable.GetString80());
				openButton.SetValue(AutomationProperties.NameProperty, StringTable.RecentsOpenButtonAutomationName());
				openButton.SetValue(FlexLayout.AlignSelfProperty, new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString593()));
				openButton.SetValue(FlexLayout.GrowProperty, 1f);
				openButton.Aspect = Aspect.AspectFit;
				openButton.HorizontalOptions = LayoutOptions.End;
				openButton.VerticalOptions = LayoutOptions.Center;
				row.Children.Add(openButton);

				// Title
				var titleLabel = new Label();
				titleLabel.SetBinding(Label.TextProperty, StringTable.RecentsTitlePath());
				titleLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.RecentsFontFamilyKey()));
				titleLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.RecentsFontSizeKey()));
				titleLabel.HorizontalOptions = LayoutOptions.Start;
				titleLabel.VerticalOptions = LayoutOptions.Center;
				// Size changes of the title, detail and value labels all reach one Owner method.
				// The second and third labels are not hooked up.
				titleLabel.SizeChanged += Owner.OnLabelSizeChanged;
				var titleTap = new TapGestureRecognizer();
				titleTap.Tapped += Owner.RefreshOnLongPnt;
				titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, StringTable.GetString80());
				titleLabel.GestureRecognizers.Add(titleTap);
				row.Children.Add(titleLabel);

				var secondLabel = new Label();
				// Visibility is set once from a converted string rather than bound, so this label
				// keeps that state whatever the item holds.
				secondLabel.IsVisible = (bool)visibilityConverter.ConvertFromInvariantString(StringTable.RecentsHiddenValue());
				secondLabel.SetBinding(Label.TextProperty, StringTable.RecentsSecondPath());
				secondLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.RecentsFontFamilyKey()));
				secondLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.RecentsFontSizeKey()));
				secondLabel.HorizontalOptions = LayoutOptions.Start;
				secondLabel.VerticalOptions = LayoutOptions.Center;
				row.Children.Add(secondLabel);

				var thirdLabel = new Label();
				thirdLabel.IsVisible = (bool)visibilityConverter.ConvertFromInvariantString(StringTable.RecentsHiddenValue());
				thirdLabel.SetBinding(Label.TextProperty, StringTable.RecentsThirdPath());
				thirdLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.RecentsFontFamilyKey()));
				thirdLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.RecentsFontSizeKey()));
				thirdLabel.HorizontalOptions = LayoutOptions.Start;
				thirdLabel.VerticalOptions = LayoutOptions.Center;
				row.Children.Add(thirdLabel);

				var detailLabel = new Label();
				detailLabel.SetBinding(Label.TextProperty, StringTable.RecentsDetailPath());
				detailLabel.SetBinding(Label.FontFamilyProperty, Translate(StringTable.RecentsFontFamilyKey()));
				detailLabel.SetBinding(Label.FontSizeProperty, Translate(StringTable.RecentsFontSizeKey()));
				// EndAndExpand lets this label take the spare width in the stack, which pushes the
				// value labels and trailing image to the right edge.
				detailLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				detailLabel.VerticalOptions = LayoutOptions.Center;
				detailLabel.SizeChanged += Owner.OnLabelSizeChanged;
				row.Children.Add(detailLabel);

				// The value and separator labels have no font bindings, so they use the default
				// font.
				var firstValueLabel = new Label();
				firstValueLabel.SetBinding(Label.TextProperty, StringTable.RecentsFirstValuePath());
				firstValueLabel.HorizontalOptions = LayoutOptions.End;
				firstValueLabel.VerticalOptions = LayoutOptions.Center;
				firstValueLabel.SizeChanged += Owner.OnLabelSizeChanged;
				row.Children.Add(firstValueLabel);

				var separatorLabel = new Label();
				// The separator text is fixed and sits between the two bound values.
				separatorLabel.Text = StringTable.GetString65();
				separatorLabel.HorizontalOptions = LayoutOptions.End;
				separatorLabel.VerticalOptions = LayoutOptions.Center;
				separatorLabel.SizeChanged += Owner.OnLabelSizeChanged;
				row.Children.Add(separatorLabel);

				var secondValueLabel = new Label();
				secondValueLabel.SetBinding(Label.TextProperty, StringTable.RecentsSecondValuePath());
				secondValueLabel.HorizontalOptions = LayoutOptions.End;
				secondValueLabel.VerticalOptions = LayoutOptions.Center;
				secondValueLabel.SizeChanged += Owner.OnLabelSizeChanged;
				row.Children.Add(secondValueLabel);

				// Trailing image
				var trailingImage = new Image();
				trailingImage.SetDynamicResource(Image.SourceProperty, StringTable.StringAt877());
				trailingImage.HeightRequest = 22d;
				trailingImage.HorizontalOptions = LayoutOptions.Start;
				trailingImage.VerticalOptions = LayoutOptions.Center;
				trailingImage.SetValue(AutomationProperties.NameProperty, StringTable.RecentsTrailingImageAutomationName());
				row.Children.Add(trailingImage);

				// The stack is added after all its children so that the grid receives it fully
				// populated.
				grid.Children.Add(row);
				return grid;
			}
		}
	}
}
