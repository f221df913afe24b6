/*
 * Builds in code the item template for the choice overlay: each item is a rounded border around a
 * tappable grid that holds a centered bold label showing the item's Name. Colors and the tap
 * command bind to the nearest ancestor whose binding context is a ChoiceOverlayViewModel, while
 * the text and enabled state bind to the item itself. The border carries Normal and Selected
 * visual states that set its stroke, background and scale. FindStaticResource supplies the label
 * font size, searching this view's resources before the application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views
{
    public partial class ChoiceOverlayView : ContentView
    {
        private DataTemplate CreateChoiceItemTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every item gets
            // its own border, visual states, gesture recognizer and bindings rather than sharing
            // them.
            return new DataTemplate(() =>
            {
                var border = new Border
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(6),
                    StrokeThickness = 0,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
                };
                // Items whose IsNull is true are disabled through the inverted binding; the
                // converter key must resolve through this view's Resources indexer, which has no
                // application-level fallback like FindStaticResource.
                border.SetBinding(VisualElement.IsEnabledProperty,
                    new Binding("IsNull", converter: (InverseBoolConverter)Resources["InverseBoolConverter"]));

                var commonStates = new VisualStateGroup { Name = "CommonStates" };

                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                // Ancestor level 1 means the nearest ChoiceOverlayViewModel context, and OneTime
                // reads the outline brush once when the state's binding is applied.
                normalState.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = new Binding("ColorPalette.Outline", BindingMode.OneTime,
                        (StringToBrushConverter)Resources["StringToBrushConverter"],
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1))
                });
                normalState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 0.0 });
                normalState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.0 });
                commonStates.States.Add(normalState);

                var selectedState = new VisualState { Name = "Selected" };
                // The Selected background comes from the palette's Primary entry and changes the
                // background only while the item is in this state.
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = new Binding("ColorPalette.Primary",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1))
                });
                selectedState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 0.0 });
                selectedState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.0 });
                commonStates.States.Add(selectedState);

                // The group must be attached to the border, the template root, so state changes
                // apply to the whole tile.
                VisualStateManager.GetVisualStateGroups(border).Add(commonStates);

                var grid = new Grid
                {
                    Background = Brush.Transparent,
                    Padding = new Thickness(14, 12),
                    RowDefinitions = { new RowDefinition(GridLength.Star) }
                };
                grid.Behaviors.Add(new PressTouchBehavior());

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("SelectedCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1)));
                // Binding to "." passes the item object itself, so SelectedCommand receives the
                // tapped item as its parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGesture);

                var label = new Label
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
                        ? (double)FindStaticResource("FontSizeNormal")
                        : (double)FindStaticResource("FontSizeMedium")
                };
                label.SetBinding(Label.TextProperty, new Binding("Name"));
                label.SetBinding(Label.TextColorProperty,
                    new Binding("ColorPalette.OnSurface",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1)));

                grid.Children.Add(label);
                border.Content = grid;
                return border;
            });
        }

        /// <summary>
        /// For example, a key absent here but present in the application's resources is returned
        /// from the application.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            // When Application.Current is null the comparison with true is false, so the method
            // returns null instead of throwing.
            return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
        }
    }
}
