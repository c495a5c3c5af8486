/*
 * Builds one ayat list row as a ViewCell entirely in code, following the same steps XAML loading
 * would take. Every element is created first, then given a name in a NameScope attached to the
 * cell. Each element then gets its property values, either from string-table text passed through
 * type converters, from static resources, or from TranslateExtension bindings, and is attached to
 * its parent. The finished tree is a root stack holding a title frame, a label built from three
 * spans, and an info frame holding a three-label grid. The helper methods share the cell's name
 * scope and take the target's ancestors in order from the target out to the cell.
 */
using System;
using System.Linq;
using System.Reflection;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        private sealed partial class DisplayClosure
        {
            internal object BuildViewCell()
            {
                // All elements are created before any property is set, so each resource or binding
                // lookup below can list the full chain of ancestors even before those elements are
                // joined into the tree.
                var cell = new ViewCell();
                var rootLayout = new StackLayout();
                var titleFrame = new FrameCustomBorder();
                var titleLayout = new StackLayout();
                var titleLabel = new LabelCustom();
                var ayatLayout = new StackLayout();
                var ayatLabel = new LabelCustom();
                var ayatText = new FormattedString();
                var ayatSpan = new Span();
                var numberSpan = new Span();
                var endSpan = new Span();
                var infoFrame = new FrameCustomBorder();
                var infoGrid = new GridCustom();
                var startLabel = new Label();
                var centerLabel = new Label();
                var endLabel = new Label();

                // The name scope is attached to the cell, which makes the cell the root that these
                // names resolve under.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                RegisterName(nameScope, StringTable.amb(), rootLayout);
                RegisterName(nameScope, StringTable.amG(), titleFrame);
                RegisterName(nameScope, StringTable.amg(), titleLayout);
                RegisterName(nameScope, StringTable.amf(), titleLabel);
                RegisterName(nameScope, StringTable.amC(), ayatLayout);
                RegisterName(nameScope, StringTable.ama(), ayatLabel);
                RegisterName(nameScope, StringTable.amB(), ayatSpan);
                RegisterName(nameScope, StringTable.amh(), numberSpan);
                RegisterName(nameScope, StringTable.amH(), endSpan);
                RegisterName(nameScope, StringTable.amF(), infoFrame);
                RegisterName(nameScope, StringTable.amc(), infoGrid);
                RegisterName(nameScope, StringTable.amD(), startLabel);
                RegisterName(nameScope, StringTable.amE(), endLabel);

                // Every cell built here subscribes the page's handler, so the delegate keeps a
                // reference from each cell back to the page.
                cell.Appearing += Page.OnAyatFlexAppearing;

                // The visibility is parsed from a string by the same converter XAML uses for an
                // IsVisible attribute.
                titleFrame.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.yk()));
                titleFrame.Padding = new Thickness(0, 0.5, 0, 0.5);
                titleLayout.Margin = new Thickness(0, 3, 0, 3);
                titleLayout.Spacing = 0;
                titleLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

                titleLabel.Text = StringTable.GetString18();
                titleLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.adi()));
                // The parent list runs from the target label outward through its layouts to the
                // cell. The static resource lookup can search the resources of these objects in
                // that order, so the order must stay innermost first.
                titleLabel.FontFamily = (string)GetStaticResource(StringTable.StringAt948(), Label.FontFamilyProperty, nameScope, titleLabel, titleLayout, titleFrame, rootLayout, cell);
                titleLabel.SetValue(VisualElement.FlowDirectionProperty, new FlowDirectionConverter().ConvertFromInvariantString(StringTable.GetString590()));
                titleLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593()));
                titleLabel.HorizontalOptions = LayoutOptions.Center;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.LineBreakMode = LineBreakMode.WordWrap;
                titleLayout.Children.Add(titleLabel);
                titleFrame.Content = titleLayout;
                rootLayout.Children.Add(titleFrame);

                ayatLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                ayatLayout.Spacing = 0;
                ayatLayout.Padding = new Thickness(5, 0, 5, 0);

                ayatLabel.Text = StringTable.GetString18();
                ayatLabel.SetValue(VisualElement.FlowDirectionProperty, new FlowDirectionConverter().ConvertFromInvariantString(StringTable.GetString590()));
                var alignmentExtension = new TranslateExtension();
                // The converter is fetched as a static resource keyed and reflected by the same
                // name, and it must be set before ProvideBinding below, so that the binding the
                // extension produces carries it.
                alignmentExtension.ConverterTextAlignment = (ConverterTextAlignment)GetStaticResource(StringTable.StringAt751(), typeof(TranslateExtension).GetRuntimeProperty(StringTable.StringAt751()), nameScope, alignmentExtension, ayatLabel, ayatLayout, rootLayout, cell);
                alignmentExtension.Text = StringTable.pK();
                // The alignment is bound rather than set once, so it follows whatever the
                // extension's binding supplies instead of staying fixed at build time.
                ayatLabel.SetBinding(Label.HorizontalTextAlignmentProperty, ProvideBinding(alignmentExtension, Label.HorizontalTextAlignmentProperty, nameScope, ayatLabel, ayatLayout, rootLayout, cell));
                ayatLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                ayatLabel.VerticalOptions = LayoutOptions.Center;
                ayatLabel.Margin = new Thickness(10, 0, 10, 0);
                ayatLabel.LineBreakMode = LineBreakMode.WordWrap;

                // Only the first span is bound to the row's data; its path resolves against the
                // cell's binding context, which is each list item.
                ayatSpan.SetBinding(Span.TextProperty, new Binding(StringTable.BEZ()));
                ayatText.Spans.Add(ayatSpan);

                // The three spans are added in order: bound text, then the span styled for
                // numbers, then the closing span. Their order is the order they appear in the
                // label.
                numberSpan.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.GetText6104()));
                numberSpan.FontFamily = (string)GetStaticResource(StringTable.StringAt946(), Span.FontFamilyProperty, nameScope, numberSpan, ayatText, ayatLabel, ayatLayout, rootLayout, cell);
                ayatText.Spans.Add(numberSpan);

                endSpan.Text = StringTable.GetString18();
                endSpan.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.adi()));
                endSpan.FontFamily = (string)GetStaticResource(StringTable.StringAt948(), Span.FontFamilyProperty, nameScope, endSpan, ayatText, ayatLabel, ayatLayout, rootLayout, cell);
                ayatText.Spans.Add(endSpan);

                ayatLabel.FormattedText = ayatText;
                ayatLayout.Children.Add(ayatLabel);
                rootLayout.Children.Add(ayatLayout);

                // The negative top margin pulls the info frame up by 3 units so it overlaps the
                // bottom of the ayat layout.
                infoFrame.Margin = new Thickness(0, -3, 0, 0);
                infoFrame.SetValue(VisualElement.IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString(StringTable.yk()));
                infoFrame.Padding = new Thickness(0, 0.5, 0, 0.5);
                infoGrid.ColumnSpacing = 0;
                infoGrid.RowSpacing = 0;
                // No row or column is set on the grid's children, so all three labels share cell
                // (0,0). Their Start, Center and End horizontal options are what place them at the
                // left, middle and right.
                infoGrid.Padding = new Thickness(20, 3, 20, 3);
                infoGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

                startLabel.Text = StringTable.GetString18();
                startLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.StringAt755()));
                var startFontExtension = new TranslateExtension();
                startFontExtension.Text = StringTable.oF();
                // The start and end labels each get their own extension instance, because a markup
                // extension's binding is produced for one target at a time.
                startLabel.SetBinding(Label.FontFamilyProperty, ProvideBinding(startFontExtension, Label.FontFamilyProperty, nameScope, startLabel, infoGrid, infoFrame, rootLayout, cell));
                startLabel.HorizontalOptions = LayoutOptions.Start;
                startLabel.VerticalOptions = LayoutOptions.Center;
                infoGrid.Children.Add(startLabel);

                var centerTextExtension = new TranslateExtension();
                // The string format is set together with the text key, so the binding the
                // extension returns formats the value it supplies.
                centerTextExtension.StringFormat = StringTable.acC();
                centerTextExtension.Text = StringTable.Rz();
                centerLabel.SetBinding(Label.TextProperty, ProvideBinding(centerTextExtension, Label.TextProperty, nameScope, centerLabel, infoGrid, infoFrame, rootLayout, cell));
                centerLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.abD()));
                centerLabel.FontFamily = (string)GetStaticResource(StringTable.StringAt946(), Label.FontFamilyProperty, nameScope, centerLabel, infoGrid, infoFrame, rootLayout, cell);
                centerLabel.HorizontalOptions = LayoutOptions.Center;
                centerLabel.VerticalOptions = LayoutOptions.Center;
                infoGrid.Children.Add(centerLabel);

                endLabel.Text = StringTable.GetString18();
                endLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString(StringTable.StringAt755()));
                var endFontExtension = new TranslateExtension();
                endFontExtension.Text = StringTable.oF();
                endLabel.SetBinding(Label.FontFamilyProperty, ProvideBinding(endFontExtension, Label.FontFamilyProperty, nameScope, endLabel, infoGrid, infoFrame, rootLayout, cell));
                endLabel.HorizontalOptions = LayoutOptions.End;
                endLabel.VerticalOptions = LayoutOptions.Center;
                infoGrid.Children.Add(endLabel);

                infoFrame.Content = infoGrid;
                rootLayout.Children.Add(infoFrame);

                cell.View = rootLayout;
                // The cell is returned as object, with its whole view tree in place.
                return cell;
            }

            /// <summary>
            /// Registering puts the element in the cell's name scope. StyleId is filled only when
            /// it is still null, so a StyleId already set is kept.
            /// </summary>
            private static void RegisterName(NameScope nameScope, string name, Element element)
            {
                ((INameScope)nameScope).RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// The given parents come first and the closure's Items follow, so the nearest
            /// ancestors are searched before anything outside the cell.
            /// </summary>
            private IServiceProvider CreateServiceProvider(object property, NameScope nameScope, object[] parents)
            {
                var valueTargetProvider = new SimpleValueTargetProvider(parents.Concat(Items).ToArray(), property, nameScope);
                var serviceProvider = new XamlServiceProvider();
                // One provider object serves both the target service and the reference service, so
                // both see the same parents, property and name scope.
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
                return serviceProvider;
            }

            /// <summary>
            /// The resource is looked up once, while the cell is being built, so a later change to
            /// that resource does not reach a cell that already exists.
            /// </summary>
            private object GetStaticResource(string key, object property, NameScope nameScope, params object[] parents)
            {
                var extension = new StaticResourceExtension { Key = key };
                return ((IMarkupExtension)extension).ProvideValue(CreateServiceProvider(property, nameScope, parents));
            }

            /// <summary>
            /// Unlike GetStaticResource, this returns a binding rather than a value. Callers apply
            /// it with SetBinding so the target keeps updating.
            /// </summary>
            private BindingBase ProvideBinding(TranslateExtension extension, object property, NameScope nameScope, params object[] parents)
            {
                return ((IMarkupExtension<BindingBase>)extension).ProvideValue(CreateServiceProvider(property, nameScope, parents));
            }
        }
    }
}
