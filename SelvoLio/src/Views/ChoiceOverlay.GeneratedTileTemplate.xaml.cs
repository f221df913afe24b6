/*
 * Builds the item template for a tile list. Each item becomes a rounded Border whose colours come
 * from its BackColor string, holding a Grid with a centred bold Label showing Name. A tap on the
 * grid runs SelectedCommand from the nearest ancestor ChoiceOverlayViewModel and passes the item
 * itself. The Normal and Selected visual states change the stroke and scale so that the chosen
 * tile stands out.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
    private sealed partial class bnj
    {
        /// <summary>
        /// The factory lambda runs once per realized item, so each tile gets its own Border, states
        /// and tap recognizer.
        /// </summary>
        internal object yfd()
        {
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                Border border = new Border
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(6),
                    StrokeThickness = 2,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
                };
                // Fill and stroke both bind BackColor through the same converter, so in the Normal
                // state the outline blends into the fill.
                border.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("BackColor", converter: (IValueConverter)__root.Resources["StringToColorConverter"]));
                border.SetBinding(Border.StrokeProperty,
                    new Binding("BackColor", converter: (IValueConverter)__root.Resources["StringToColorConverter"]));
                // Items whose IsNull is true render disabled.
                border.SetBinding(VisualElement.IsEnabledProperty,
                    new Binding("IsNull", converter: (IValueConverter)__root.Resources["InverseBoolConverter"]));

                // The group and state names stay CommonStates, Normal and Selected, since
                // selection controls set these names on the item's root element.
                VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

                VisualState normal = new VisualState { Name = "Normal" };
                // Normal resets scale to 1.0, so leaving Selected undoes the enlargement.
                normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                normal.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.0 });
                commonStates.States.Add(normal);

                VisualState selected = new VisualState { Name = "Selected" };
                // Level 1 finds the nearest ancestor whose BindingContext is a
                // ChoiceOverlayViewModel. OneTime reads ColorPalette.Primary once and does not
                // follow later changes.
                selected.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = new Binding("ColorPalette.Primary", BindingMode.OneTime,
                        (IValueConverter)__root.Resources["StringToBrushConverter"],
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1))
                });
                selected.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 4.0 });
                // A 1.05 scale makes a 100-wide tile draw 105 wide, 2.5 past each side, which
                // stays within the 6 margin.
                selected.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.05 });
                commonStates.States.Add(selected);

                VisualStateManager.GetVisualStateGroups(border).Add(commonStates);

                Grid grid = new Grid
                {
                    Padding = new Thickness(14, 12),
                    RowDefinitions = { new RowDefinition(GridLength.Star) }
                };
                grid.Behaviors.Add(new PressTouchBehavior());

                TapGestureRecognizer tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command comes from the ancestor view model, since this tile's own context is
                // the item; "." sends that item as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("SelectedCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1)));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                // FontSize uses double1 on phones and double0 on every other idiom.
                Label label = new Label
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = DeviceInfo.Idiom == DeviceIdiom.Phone ? double1 : double0
                };
                label.SetBinding(Label.TextProperty, new Binding("Name"));
                label.SetBinding(Label.TextColorProperty, new Binding("ForeColor"));

                grid.Children.Add(label);
                // The Border is returned as the root, which is why the visual states are attached
                // to it.
                border.Content = grid;
                return border;
            });
            return dataTemplate;
        }
    }
}
