/*
 * Builds the data template for one choice tile: a rounded bordered card holding an image above a
 * bold caption. Each tile binds to its own item for the background, the enabled state, the image
 * and the caption. It reaches up to the nearest ChoiceOverlayViewModel for the border colours and
 * the tap command. Tapping a tile runs that model's SelectedCommand with the item as its
 * parameter. Sizes and font sizes change with the device idiom.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
    private DataTemplate CreateChoiceItemTemplate(double fontSizeMedium, double fontSizeSmall)
    {
        return new DataTemplate(() =>
        {
            // This is a local function so that each binding gets its own source object. Level 1
            // selects the first ancestor whose binding context is a ChoiceOverlayViewModel.
            RelativeBindingSource ViewModelSource() =>
                new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1);

            // The converters are read from this view's Resources each time a tile is built. A
            // missing key, or a resource of another type, makes these lines throw.
            var stringToColorConverter = (StringToColorConverter)Resources["StringToColorConverter"];
            var stringToBrushConverter = (StringToBrushConverter)Resources["StringToBrushConverter"];
            var inverseBoolConverter = (InverseBoolConverter)Resources["InverseBoolConverter"];

            var border = new Border
            {
                Margin = new Thickness(8),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                StrokeThickness = 1.5,
                HeightRequest = new OnIdiom<double> { Default = 210, Phone = 170, Tablet = 230 },
                WidthRequest = new OnIdiom<double> { Default = 170, Phone = 140, Tablet = 190 },
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(14) }
            };
            border.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor", converter: stringToColorConverter));
            // OneTime reads the palette once, when the binding applies, so later palette changes
            // do not recolour existing tiles.
            border.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime, stringToBrushConverter, source: ViewModelSource()));
            // An item whose IsNull is true is still drawn but is disabled through the inverted
            // value.
            border.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNull", converter: inverseBoolConverter));

            var normalState = new VisualState { Name = "Normal" };
            // Normal sets the stroke, thickness and scale back to their base values so that
            // leaving Selected undoes every change Selected makes.
            normalState.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = new Binding("ColorPalette.Secondary", BindingMode.OneTime, stringToBrushConverter, source: ViewModelSource()) });
            normalState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.5 });
            normalState.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            normalState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1d });

            var selectedState = new VisualState { Name = "Selected" };
            selectedState.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = new Binding("ColorPalette.Primary", BindingMode.OneTime, stringToBrushConverter, source: ViewModelSource()) });
            selectedState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 3.5 });
            // Scale does not change layout. On the default idiom, a 170-wide tile grows by about
            // 13.6, which is 6.8 per side and stays inside its 8 margin.
            selectedState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.08 });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(selectedState);
            // Both states must sit in the group named CommonStates so that going to Selected or
            // Normal finds them.
            VisualStateManager.GetVisualStateGroups(border).Add(commonStates);

            var grid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto))
            };
            grid.Behaviors.Add(new PressTouchBehavior());

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectedCommand", source: ViewModelSource()));
            // "." passes the tile's own binding context, the choice item, to the command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            var image = new Image
            {
                Margin = new Thickness(0),
                BackgroundColor = Colors.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = new OnIdiom<double> { Default = 120, Phone = 90, Tablet = 140 },
                WidthRequest = new OnIdiom<double> { Default = 120, Phone = 110, Tablet = 140 }
            };
            // The format appends the extension, so an ImageSource of "cat" loads "cat.png". The
            // bound value must therefore be a bare name.
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource", stringFormat: "{0}.png"));
            grid.Children.Add(image);

            var label = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(10, 8),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.Bold,
                FontSize = new OnIdiom<double> { Default = fontSizeMedium, Phone = fontSizeSmall, Tablet = fontSizeMedium }
            };
            // Row 1 places the caption under the image in the auto-sized row.
            Grid.SetRow(label, 1);
            label.SetBinding(Label.TextProperty, new Binding("Name"));
            // A null ForeColor falls back to the palette's OnSurface colour, read once from this
            // view's model as the tile is made; a model keeps its palette.
            label.SetBinding(Label.TextColorProperty, new Binding("ForeColor")
            {
                TargetNullValue = (BindingContext as ChoiceOverlayViewModel)?.ColorPalette?.OnSurface
            });
            grid.Children.Add(label);

            border.Content = grid;
            return border;
        });
    }
}
