/*
 * Builds this view's control tree in code, wiring taps, size changes and the switch to the view's
 * handlers.
 */
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Controls
{
	public partial class RecentsView : ContentView
	{
		/// <summary>
		/// IsToggled is set to true after Toggled is attached, so CollapseRecentsSafe can already
		/// run while the tree is built.
		/// </summary>
		private void InitializeComponent()
		{
			BindingBase Translate(TranslateExtension extension) => ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);

			var root = new StackLayout();

			headerLabel = new Label { Text = StringTable.RecentsHeaderText() };
			headerLabel.SizeChanged += ToggleRecentsAsync;
			root.Children.Add(headerLabel);

			contentStack = new StackLayout
			{
				Margin = new Thickness(20, 0, 10, 0),
				Orientation = StackOrientation.Horizontal
			};
			contentStack.SetBinding(VisualElement.FlowDirectionProperty, Translate(new TranslateExtension
			{
				ConverterFlowDirection = (ConverterFlowDirection)Application.Current.Resources[StringTable.StringAt754()],
				Text = StringTable.FlowDirectionText()
			}));
			var contentTap = new TapGestureRecognizer();
			contentTap.Tapped += CollapseRecentsSafe;
			contentStack.GestureRecognizers.Add(contentTap);

			firstIcon = new Image
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			firstIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt812());
			AutomationProperties.SetName(firstIcon, StringTable.FirstIconName());
			contentStack.Children.Add(firstIcon);

			var primaryTitle = new Label
			{
				Margin = new Thickness(5, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			primaryTitle.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.PrimaryTitleText() }));
			primaryTitle.SizeChanged += ToggleRecentsAsync;
			contentStack.Children.Add(primaryTitle);

			primaryLoader = new ActivityIndicator
			{
				Margin = new Thickness(5, 0, 5, 0),
				IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()),
				IsRunning = false,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 27,
				WidthRequest = 27
			};
			contentStack.Children.Add(primaryLoader);

			var primaryCount = new LabelDescription();
			primaryCount.SetBinding(Label.TextProperty, Translate(new TranslateExtension
			{
				StringFormat = StringTable.CountFormat(),
				Text = StringTable.CountText()
			}));
			primaryCount.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			primaryCount.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.CountAlignment()));
			primaryCount.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
			contentStack.Children.Add(primaryCount);

			primaryBadge = new Image();
			primaryBadge.SetDynamicResource(Image.SourceProperty, StringTable.StringAt814());
			primaryBadge.SetBinding(VisualElement.RotationYProperty, Translate(new TranslateExtension { Text = StringTable.RotationText() }));
			primaryBadge.HeightRequest = 28;
			primaryBadge.HorizontalOptions = LayoutOptions.End;
			AutomationProperties.SetName(primaryBadge, StringTable.PrimaryBadgeName());
			contentStack.Children.Add(primaryBadge);
			root.Children.Add(contentStack);

			var listHost = new StackLayout { Margin = new Thickness(20, 0, 10, 0) };

			listPanel = new StackLayout { Margin = new Thickness(0, 0, 5, 0) };
			var listTemplate = new DataTemplate();
			var listClosure = new RecentsClosure
			{
				Captured = new object[] { listTemplate, listPanel, listHost, root, this },
				Owner = this
			};
			((IDataTemplate)listTemplate).LoadTemplate = listClosure.BuildLayout;
			BindableLayout.SetItemTemplate(listPanel, listTemplate);
			listHost.Children.Add(listPanel);

			emptyPanel = new StackLayout { Margin = new Thickness(0, 0, 5, 0) };
			var emptyTemplate = new DataTemplate();
			var emptyBuilder = new ContentBuilder
			{
				Values = new object[] { emptyTemplate, emptyPanel, listHost, root, this },
				View = this
			};
			((IDataTemplate)emptyTemplate).LoadTemplate = emptyBuilder.BuildContent;
			BindableLayout.SetItemTemplate(emptyPanel, emptyTemplate);
			listHost.Children.Add(emptyPanel);
			root.Children.Add(listHost);

			contentPanel = new StackLayout
			{
				IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()),
				Margin = new Thickness(20, 0, 10, 0),
				Orientation = StackOrientation.Horizontal
			};
			contentPanel.SetBinding(VisualElement.FlowDirectionProperty, Translate(new TranslateExtension
			{
				ConverterFlowDirection = (ConverterFlowDirection)Application.Current.Resources[StringTable.StringAt754()],
				Text = StringTable.FlowDirectionText()
			}));
			var panelTap = new TapGestureRecognizer();
			panelTap.Tapped += ExpandRecentsSafe;
			contentPanel.GestureRecognizers.Add(panelTap);

			badgeIcon = new Image
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			badgeIcon.SetDynamicResource(Image.SourceProperty, StringTable.StringAt812());
			AutomationProperties.SetName(badgeIcon, StringTable.BadgeIconName());
			contentPanel.Children.Add(badgeIcon);

			var secondaryTitle = new Label
			{
				Margin = new Thickness(5, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			secondaryTitle.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.SecondaryTitleText() }));
			secondaryTitle.SizeChanged += ToggleRecentsAsync;
			contentPanel.Children.Add(secondaryTitle);

			bookmarkLoader = new ActivityIndicator
			{
				Margin = new Thickness(5, 0, 5, 0),
				IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()),
				IsRunning = false,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 27,
				WidthRequest = 27
			};
			contentPanel.Children.Add(bookmarkLoader);

			var secondaryCount = new LabelDescription();
			secondaryCount.SetBinding(Label.TextProperty, Translate(new TranslateExtension
			{
				StringFormat = StringTable.CountFormat(),
				Text = StringTable.CountText()
			}));
			secondaryCount.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			secondaryCount.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.CountAlignment()));
			secondaryCount.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
			contentPanel.Children.Add(secondaryCount);

			secondaryBadge = new Image();
			secondaryBadge.SetDynamicResource(Image.SourceProperty, StringTable.StringAt814());
			secondaryBadge.SetBinding(VisualElement.RotationYProperty, Translate(new TranslateExtension { Text = StringTable.RotationText() }));
			secondaryBadge.HeightRequest = 28;
			secondaryBadge.HorizontalOptions = LayoutOptions.End;
			AutomationProperties.SetName(secondaryBadge, StringTable.SecondaryBadgeName());
			contentPanel.Children.Add(secondaryBadge);
			root.Children.Add(contentPanel);

			var groupHost = new StackLayout { Margin = new Thickness(20, 0, 10, 0) };

			expandPanel = new StackLayout
			{
				IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()),
				Margin = new Thickness(0, 0, 5, 0)
			};
			var groupTemplate = new DataTemplate();
			var groupBuilder = new RecentsGroupTemplate
			{
				Values = new object[] { groupTemplate, expandPanel, groupHost, root, this },
				Owner = this
			};
			((IDataTemplate)groupTemplate).LoadTemplate = groupBuilder.Build;
			BindableLayout.SetItemTemplate(expandPanel, groupTemplate);
			groupHost.Children.Add(expandPanel);
			root.Children.Add(groupHost);

			countPanel = new StackLayout
			{
				IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.InitialVisibility()),
				Margin = new Thickness(20, 0, 10, 5),
				Orientation = StackOrientation.Horizontal
			};
			countPanel.SetBinding(VisualElement.FlowDirectionProperty, Translate(new TranslateExtension
			{
				ConverterFlowDirection = (ConverterFlowDirection)Application.Current.Resources[StringTable.StringAt754()],
				Text = StringTable.FlowDirectionText()
			}));

			var switchLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			switchLabel.SetBinding(Label.TextProperty, Translate(new TranslateExtension
			{
				StringFormat = StringTable.SwitchFormat(),
				Text = StringTable.SwitchText()
			}));
			countPanel.Children.Add(switchLabel);

			expandSwitch = new Switch();
			expandSwitch.Toggled += CollapseRecentsSafe;
			expandSwitch.IsToggled = true;
			expandSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
			expandSwitch.VerticalOptions = LayoutOptions.Center;
			expandSwitch.SetDynamicResource(SwitchEffects.TrackColorOffProperty, StringTable.StringAt796());
			expandSwitch.SetDynamicResource(SwitchEffects.ThumbColorOffProperty, StringTable.StringAt795());
			expandSwitch.SetDynamicResource(SwitchEffects.TrackColorOnProperty, StringTable.StringAt794());
			expandSwitch.SetDynamicResource(SwitchEffects.ThumbColorOnProperty, StringTable.StringAt793());
			expandSwitch.SetDynamicResource(SwitchEffects.LuminosityProperty, StringTable.StringAt804());
			AutomationProperties.SetName(expandSwitch, StringTable.ExpandSwitchName());
			countPanel.Children.Add(expandSwitch);
			root.Children.Add(countPanel);

			Content = root;
		}
	}
}
