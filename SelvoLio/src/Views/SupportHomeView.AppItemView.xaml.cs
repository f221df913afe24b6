/*
 * Builds one app tile: a 140 by 140 rounded border holding the app's image above its name. Tapping
 * the tile sends the bound item to GotoAppCommand on the enclosing SupportHomeViewModel.
 */
namespace SelvoLio.Views;

using Behaviors;
using Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using ViewModels;

public partial class SupportHomeView : ContentPage
{
#nullable disable

    /// <summary>
    /// Each call builds a new, separate tile, so no controls are shared between tiles. All plain
    /// bindings read from whatever item becomes the tile's BindingContext.
    /// </summary>
    private object CreateAppItemView()
    {
        var roundRectangle = new RoundRectangle
        {
            CornerRadius = new CornerRadius(10.0)
        };

        var pressTouchBehavior = new PressTouchBehavior();

        var tapGestureRecognizer = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1
        };
        // The tile's own context is the item, so the command is looked up on the nearest ancestor
        // whose BindingContext is a SupportHomeViewModel.
        tapGestureRecognizer.SetBinding(
            TapGestureRecognizer.CommandProperty,
            new Binding("GotoAppCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SupportHomeViewModel))));
        // "." passes the whole item as the command parameter.
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

        // The image row takes the remaining height and the label row is fixed at 24. With a 140
        // tile, the image gets 116.
        var grid2 = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(24.0, GridUnitType.Absolute)))
        };
        grid2.Behaviors.Add(pressTouchBehavior);
        grid2.GestureRecognizers.Add(tapGestureRecognizer);

        var image = new Image
        {
            Margin = new Thickness(0.0),
            HeightRequest = 60.0,
            WidthRequest = 60.0
        };
        Grid.SetRow(image, 0);
        // The converter must already be in the page's Resources under this key when this method
        // runs.
        var converter = (StringToImageSourceConverter)Resources["StringToImageSourceConverter"];
        image.SetBinding(Image.SourceProperty, new Binding("Image", converter: converter));
        grid2.Children.Add(image);

        var label = new Label
        {
            Margin = new Thickness(0.0),
            Padding = new Thickness(0.0),
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(label, 1);
        // A dynamic resource lets the font size follow later changes to "FontSizeMedium".
        label.SetDynamicResource(Label.FontSizeProperty, "FontSizeMedium");
        label.SetBinding(Label.TextProperty, new Binding("Name"));
        grid2.Children.Add(label);

        // The transparent stroke hides the outline, while the shape still rounds the corners at
        // radius 10.
        var border = new Border
        {
            Margin = new Thickness(10.0),
            Padding = new Thickness(0.0),
            HeightRequest = 140.0,
            WidthRequest = 140.0,
            Stroke = new SolidColorBrush(Colors.Transparent),
            StrokeShape = roundRectangle,
            Content = grid2
        };

        return border;
    }

#nullable restore
}
