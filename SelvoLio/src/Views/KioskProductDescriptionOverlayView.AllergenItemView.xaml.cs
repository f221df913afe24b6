/*
 * Builds one allergen's item view entirely in code, with no XAML. The picture and the name are
 * bound by property name, so they resolve against whatever binding context the view gets later.
 * Each call builds a new, independent tree, and nothing is shared between calls.
 */
using Brimera.Objects;
using Label = Microsoft.Maui.Controls.Label;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{
    // Item layout for one allergen: a round picture with its translated name below.
    private static View CreateAllergenItemView()
    {
        var image = new Image
        {
            Margin = new Thickness(10),
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Center
        };
        // The string path resolves only once a binding context with an ImagePath property is set.
        image.SetBinding(Image.SourceProperty, nameof(Allergen.ImagePath));

        var border = new Border
        {
            HeightRequest = 60,
            WidthRequest = 60,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(50) },
            Content = image
        };

        var nameLabel = new Label
        {
            WidthRequest = 100,
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap
        };
        nameLabel.SetBinding(Label.TextProperty, nameof(Allergen.TranslatedName), BindingMode.OneWay);

        var content = new VerticalStackLayout();
        content.Children.Add(border);
        content.Children.Add(nameLabel);

        // The outer stack adds 5 units of padding around the picture and name.
        var root = new StackLayout
        {
            Spacing = 5,
            Padding = new Thickness(5),
            HorizontalOptions = LayoutOptions.Center
        };
        root.Children.Add(content);
        return root;
    }
}
