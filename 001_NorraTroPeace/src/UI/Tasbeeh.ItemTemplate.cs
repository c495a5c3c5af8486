/*
 * Builds one list-item cell entirely in code: a ViewCell whose view is a stack holding a
 * three-row, two-column grid. The grid holds a circular progress gauge, a row of count labels with
 * separators, phrase and detail labels, and a row of action buttons that contains an auto-run
 * panel with a small speed gauge and an edit panel. Data reaches the cell only through bindings on
 * its binding context, and each tap or click is routed back to a handler on Owner. Named elements
 * are registered in a name scope attached to the cell. Static helpers give gauges, labels and
 * buttons their shared settings, while FindStaticResource looks up font keys first in Arguments
 * and then in the application resources.
 */
using System;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using GaugeScale = Syncfusion.SfGauge.XForms.Scale;

namespace NorraTro.Peace.UI
{
	public partial class Tasbeeh : BasePage
	{
		private sealed partial class ArgumentsClosure
		{
			/// <summary>
			/// Each call creates a new cell with new controls and a new name scope, so nothing is
			/// shared between cells except the Owner handlers every control subscribes to; the cell
			/// is returned typed as object.
			/// </summary>
			internal object Build()
			{
				var cell = new ViewCell();
				var nameScope = new NameScope();
				// Attaching a separate scope to every cell lets each cell register the same set of
				// names; registering a name twice in one scope would fail.
				NameScope.SetNameScope(cell, nameScope);

				// Registers the name in this cell's scope, and copies it into StyleId only when
				// StyleId is null, so an element that already has a StyleId keeps it.
				void Register(Element element, string name)
				{
					((INameScope)nameScope).RegisterName(name, element);
					if (element.StyleId == null)
					{
						element.StyleId = name;
					}
				}

				// Parsed once through the invariant TextAlignment converter and reused for every
				// label below.
				var centerAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString595());

				var itemLayout = new StackLayout
				{
					Margin = new Thickness(10d),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var itemTap = new TapGestureRecognizer();
				// A tap anywhere on the item layout goes to Owner.OnItemTapped, while the buttons
				// inside still raise their own Clicked handlers.
				itemTap.Tapped += Owner.OnItemTapped;
				itemLayout.GestureRecognizers.Add(itemTap);

				var grid = new Grid
				{
					Padding = new Thickness(0d, 10d, 0d, 10d),
					RowSpacing = 10d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					ColumnSpacing = 0d
				};
				// The three rows and the first column share one grid-length string, the second
				// column uses another; GridLengthTypeConverter reads them as XAML grid-length text
				// and throws if one is not valid.
				grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.GetText2562()) });
				grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.GetText2562()) });
				grid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(StringTable.GetText2562()) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.GetText2562()) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(StringTable.GetString75()) });

				// Progress ring of the current round
				var progressGauge = new SfCircularGauge
				{
					HeightRequest = 70d,
					WidthRequest = 70d,
					VerticalOptions = LayoutOptions.Center
				};
				// Row 0, column 0 puts the gauge to the left of the phrase label, which takes row
				// 0, column 1.
				Grid.SetRow(progressGauge, 0);
				Grid.SetColumn(progressGauge, 0);
				var progressHeader = new Header();
				// Font family and size use bindings from the translate extension rather than fixed
				// values, while the header text comes from a path on the binding context.
				progressHeader.SetBinding(Header.FontFamilyProperty, Translate(StringTable.GetText1517()));
				progressHeader.SetBinding(Header.TextSizeProperty, Translate(StringTable.GetText1526()));
				progressHeader.SetBinding(Header.TextProperty, new Binding(StringTable.GetText1413()));
				progressHeader.SetValue(Header.PositionProperty, new PointTypeConverter().ConvertFromInvariantString(StringTable.GetText6362()));
				progressHeader.SetValue(Header.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString(StringTable.GetText2820()));
				progressGauge.Headers.Add(progressHeader);
				// The scale and pointer share thickness 5, so the arc lies on the rim; with range
				// 0 to 100 over a 360-degree sweep, a bound value of 25 fills a quarter circle
				// starting at 90 degrees.
				var progressScale = CreateScale(5d);
				var progressPointer = CreatePointer(5d);
				progressPointer.SetBinding(Pointer.ValueProperty, new Binding(StringTable.GetText6363()));
				progressScale.Pointers.Add(progressPointer);
				progressGauge.Scales.Add(progressScale);
				grid.Children.Add(progressGauge);

				// Counts
				var countLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d,
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetRow(countLayout, 1);
				Grid.SetColumn(countLayout, 0);
				// The stack ends up with six children in this order: count, separator, round,
				// separator, total, separator, so a separator also follows the last count.
				var countLabel = CreateCountLabel(StringTable.GetText1415(), centerAlignment);
				countLayout.Children.Add(countLabel);
				countLayout.Children.Add(CreateSeparatorLabel(StringTable.StringAt1111(), centerAlignment));
				var roundLabel = CreateCountLabel(StringTable.GetText1416(), centerAlignment);
				countLayout.Children.Add(roundLabel);
				countLayout.Children.Add(CreateSeparatorLabel(StringTable.GetString28(), centerAlignment));
				var totalLabel = CreateCountLabel(StringTable.GetText6364(), centerAlignment);
				countLayout.Children.Add(totalLabel);
				countLayout.Children.Add(CreateSeparatorLabel(StringTable.StringAt1110(), centerAlignment));
				grid.Children.Add(countLayout);

				// Phrase
				var nameLabel = new Label
				{
					Margin = new Thickness(10d, 0d, 10d, 0d),
					FontFamily = FindStaticResource(StringTable.StringAt948()) as string,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = centerAlignment,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(nameLabel, 0);
				Grid.SetColumn(nameLabel, 1);
				nameLabel.SetBinding(Label.TextProperty, new Binding(StringTable.GetText5874()));
				nameLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.GetString243()));
				grid.Children.Add(nameLabel);

				var detailLabel = new LabelDescriptionSmall
				{
					Margin = new Thickness(10d, 0d, 10d, 0d),
					FontFamily = FindStaticResource(StringTable.StringAt948()) as string,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = centerAlignment,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(detailLabel, 1);
				Grid.SetColumn(detailLabel, 1);
				// Visibility is bound per item, so the detail text can be hidden for some rows
				// while the grid row itself stays defined.
				detailLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(StringTable.GetText6365()));
				detailLabel.SetBinding(Label.TextProperty, new Binding(StringTable.GetText6260()));
				grid.Children.Add(detailLabel);

				// Actions
				var actionsLayout = new StackLayout
				{
					Spacing = 10d,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(actionsLayout, 2);
				Grid.SetColumn(actionsLayout, 0);
				// Row 2 spanning both columns puts the action row under the gauge, the counts and
				// the labels.
				Grid.SetColumnSpan(actionsLayout, 2);

				// Each action button gets its own height, image key, automation name and Owner
				// handler through CreateImageButton.
				var incrementButton = CreateImageButton(25d, StringTable.StringAt916(), StringTable.GetText6366(), Owner.OnIncrementClicked);
				actionsLayout.Children.Add(incrementButton);
				var decrementButton = CreateImageButton(25d, StringTable.StringAt917(), StringTable.GetText6367(), Owner.OnDecrementClicked);
				actionsLayout.Children.Add(decrementButton);
				var openButton = CreateImageButton(22d, StringTable.StringAt828(), StringTable.GetText6368(), Owner.EditNameScopeClicked);
				actionsLayout.Children.Add(openButton);
				var autoRunButton = CreateImageButton(28d, StringTable.StringAt818(), StringTable.GetText6369(), Owner.OnAutoRunClicked);
				actionsLayout.Children.Add(autoRunButton);

				var autoRunLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Center
				};
				// Visibility here is a fixed value parsed once, not a binding, so it only changes
				// if some other code reaches the element, for example through its registered name.
				autoRunLayout.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.GetText2569()));

				var speedGauge = new SfCircularGauge
				{
					Margin = new Thickness(0d, 0d, 5d, 0d),
					HeightRequest = 25d,
					WidthRequest = 25d,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				var speedTap = new TapGestureRecognizer();
				// Tapping the speed gauge raises the same Owner.OnAutoRunClicked handler as the
				// auto-run button.
				speedTap.Tapped += Owner.OnAutoRunClicked;
				speedGauge.GestureRecognizers.Add(speedTap);
				var speedHeader = new Header();
				// The header uses this table string as a plain binding path, while speedLabel
				// below passes the same string to Translate as a key.
				speedHeader.SetBinding(Header.TextProperty, new Binding(StringTable.GetText2099()));
				speedHeader.SetValue(Header.PositionProperty, new PointTypeConverter().ConvertFromInvariantString(StringTable.GetText6362()));
				speedHeader.SetBinding(Header.FontFamilyProperty, Translate(StringTable.GetText1517()));
				speedHeader.SetBinding(Header.TextSizeProperty, Translate(StringTable.GetText1519()));
				speedGauge.Headers.Add(speedHeader);
				var speedScale = CreateScale(3d);
				var speedPointer = CreatePointer(3d);
				// The value starts at 0 and is not bound, so this arc stays empty unless something
				// sets the pointer, which is registered by name below.
				speedPointer.Value = 0d;
				speedScale.Pointers.Add(speedPointer);
				speedGauge.Scales.Add(speedScale);
				autoRunLayout.Children.Add(speedGauge);

				var speedLabel = new Label { VerticalOptions = LayoutOptions.Center };
				speedLabel.SetBinding(Label.TextProperty, Translate(StringTable.GetText2099()));
				autoRunLayout.Children.Add(speedLabel);

				var speedDownButton = CreateImageButton(25d, StringTable.StringAt812(), StringTable.GetText6370(), Owner.OnSpeedDownClicked);
				autoRunLayout.Children.Add(speedDownButton);
				var speedUpButton = CreateImageButton(25d, StringTable.StringAt813(), StringTable.GetText6371(), Owner.OnSpeedUpClicked);
				autoRunLayout.Children.Add(speedUpButton);
				actionsLayout.Children.Add(autoRunLayout);

				var editLayout = new StackLayout
				{
					Spacing = 10d,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Center
				};
				var selectButton = CreateImageButton(22d, StringTable.StringAt824(), StringTable.CachedString01(), Owner.ToolbarItemTasbeehResetClicked);
				editLayout.Children.Add(selectButton);
				var optionsButton = CreateImageButton(23d, StringTable.StringAt842(), StringTable.CachedString02(), Owner.DeleteNameScopeClicked);
				editLayout.Children.Add(optionsButton);
				actionsLayout.Children.Add(editLayout);

				// Built by hand instead of with CreateImageButton because its image is bound to a
				// context path rather than set from a dynamic resource, and it adds opacity and
				// margin.
				var favouriteButton = new ImageButtonCustom
				{
					Opacity = 0.8,
					Margin = new Thickness(3d, 0d, 3d, 0d),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 22d,
					Aspect = Aspect.AspectFill
				};
				favouriteButton.SetBinding(ImageButton.SourceProperty, new Binding(StringTable.StringAt914()));
				AutomationProperties.SetName(favouriteButton, StringTable.CachedString03());
				favouriteButton.Clicked += Owner.OnItemFavouriteClicked;
				SetFlexDefaults(favouriteButton);
				actionsLayout.Children.Add(favouriteButton);

				grid.Children.Add(actionsLayout);
				itemLayout.Children.Add(grid);

				// Registration runs after the whole tree is built; each element is registered once
				// under its own name.
				Register(itemLayout, StringTable.GetText4494());
				Register(progressGauge, StringTable.GetText5702());
				Register(progressPointer, StringTable.GetText5703());
				Register(countLayout, StringTable.GetText5704());
				Register(countLabel, StringTable.GetText6356());
				Register(roundLabel, StringTable.GetText5705());
				Register(totalLabel, StringTable.GetText5706());
				Register(nameLabel, StringTable.GetText6357());
				Register(detailLabel, StringTable.GetText6358());
				Register(actionsLayout, StringTable.GetText5707());
				Register(incrementButton, StringTable.GetText6133());
				Register(decrementButton, StringTable.GetText6135());
				Register(openButton, StringTable.GetText6134());
				Register(autoRunButton, StringTable.GetText5714());
				Register(autoRunLayout, StringTable.GetText5712());
				Register(speedGauge, StringTable.GetText5717());
				Register(speedPointer, StringTable.GetText5735());
				Register(speedDownButton, StringTable.GetText6359());
				Register(speedUpButton, StringTable.GetText6360());
				Register(editLayout, StringTable.GetText5713());
				Register(selectButton, StringTable.GetText6361());
				Register(optionsButton, StringTable.GetText3882());
				Register(favouriteButton, StringTable.GetText2537());

				// The view is assigned last, once the tree is complete.
				cell.View = itemLayout;
				return cell;
			}

			/// <summary>
			/// Hides labels and ticks and sweeps a full circle from 90 degrees over 0 to 100; the
			/// rim color is a dynamic resource, so it follows changes to the resource dictionary.
			/// </summary>
			private static GaugeScale CreateScale(double rimThickness)
			{
				var scale = new GaugeScale
				{
					ShowLabels = false,
					ShowTicks = false,
					RimThickness = rimThickness,
					RadiusFactor = 1d,
					StartAngle = 90d,
					SweepAngle = 360d,
					StartValue = 0d,
					EndValue = 100d,
					Interval = 10d
				};
				SetDynamic(scale, GaugeScale.RimColorProperty, StringTable.StringAt781());
				return scale;
			}

			/// <summary>
			/// With animation off, value changes are drawn at once; RangeCap.Both caps both ends of
			/// the arc.
			/// </summary>
			private static RangePointer CreatePointer(double thickness)
			{
				var pointer = new RangePointer
				{
					EnableAnimation = false,
					Offset = 1d,
					Thickness = thickness,
					RangeCap = RangeCap.Both
				};
				SetDynamic(pointer, Pointer.ColorProperty, StringTable.StringAt793());
				return pointer;
			}

			/// <summary>
			/// The text comes from the given binding path, and the font family and size come from
			/// translate bindings shared by all three counts.
			/// </summary>
			private static LabelDescription CreateCountLabel(string path, TextAlignment alignment)
			{
				var label = new LabelDescription
				{
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = alignment,
					VerticalOptions = LayoutOptions.Center
				};
				label.SetBinding(Label.TextProperty, new Binding(path));
				label.SetBinding(Label.FontFamilyProperty, Translate(StringTable.GetText1517()));
				label.SetBinding(Label.FontSizeProperty, Translate(StringTable.GetText1524()));
				return label;
			}

			/// <summary>
			/// A separator shows fixed text and has no bindings.
			/// </summary>
			private static LabelDescription CreateSeparatorLabel(string text, TextAlignment alignment)
			{
				return new LabelDescription
				{
					Text = text,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = alignment
				};
			}

			/// <summary>
			/// The image is a dynamic resource keyed by sourceKey, the automation name labels the
			/// button for accessibility tools, and the handler is attached before the button is
			/// returned.
			/// </summary>
			private static ImageButtonCustom CreateImageButton(double height, string sourceKey, string automationName, EventHandler clicked)
			{
				var button = new ImageButtonCustom
				{
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = height,
					Aspect = Aspect.AspectFill
				};
				button.Clicked += clicked;
				SetDynamic(button, ImageButton.SourceProperty, sourceKey);
				AutomationProperties.SetName(button, automationName);
				SetFlexDefaults(button);
				return button;
			}

			/// <summary>
			/// Align-self is parsed from the same table string that gave centerAlignment, using the
			/// FlexAlignSelf converter, and grow is set to 1.
			/// </summary>
			private static void SetFlexDefaults(BindableObject view)
			{
				FlexLayout.SetAlignSelf(view, (FlexAlignSelf)new FlexAlignSelfTypeConverter().ConvertFromInvariantString(StringTable.GetString595()));
				FlexLayout.SetGrow(view, 1f);
			}

			/// <summary>
			/// The cast gives access to SetDynamicResource through the handler interface.
			/// </summary>
			private static void SetDynamic(BindableObject target, BindableProperty property, string key)
			{
				((IDynamicResourceHandler)target).SetDynamicResource(property, key);
			}

			/// <summary>
			/// ProvideValue is called with a null service provider, and the binding it returns is
			/// used as-is.
			/// </summary>
			private static BindingBase Translate(string key)
			{
				return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
			}

			private static GridLength ToGridLength(string value)
			{
				return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(value);
			}

			/// <summary>
			/// Parents in Arguments are searched in order and the first VisualElement whose
			/// Resources holds the key wins; if two parents both define it, the earlier one is
			/// used. After that the application resources are tried, and null means the key was
			/// found nowhere.
			/// </summary>
			private object FindStaticResource(string key)
			{
				if (Arguments != null)
				{
					foreach (var parent in Arguments)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				return null;
			}
		}
	}
}
