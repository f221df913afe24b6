/*
 * Builds, in code, the home page card templates; the clock card is a themed rounded Border holding
 * a circular icon badge beside time and date labels, both bound to CurrentDateTime so they refresh
 * whenever that property changes. Colours switch between light and dark values through
 * SetAppThemeColor.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{

    private ControlTemplate CreateClockCardTemplate()
    {
        // The factory runs each time the template is applied, so every card gets its own element
        // tree.
        return new ControlTemplate(CreateClockCardContent);
    }

    private object CreateClockCardContent()
    {
        var card = new Border();
        // Resource lookups are cast directly, so a missing key or a non-Color value throws when
        // the card is built.
        card.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["White"], (Color)Resources["DeepBlue850"]);
        card.Stroke = (SolidColorBrush)Resources["WhiteBrush"];
        card.StrokeShape = new RoundRectangle { CornerRadius = 20 };
        card.Margin = new Thickness(0, 0, 0, 10);
        card.Shadow = new Shadow
        {
            Brush = (SolidColorBrush)Resources["CardShadowBrush"],
            Radius = 6f,
            Offset = new Point(0, 4)
        };

        // The Auto column takes the 120-unit badge plus its 10-unit margin, and Center keeps badge
        // and text grouped mid-card.
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            Padding = new Thickness(20, 20, 20, 50),
            HorizontalOptions = LayoutOptions.Center
        };

        var iconBorder = new Border
        {
            StrokeShape = new Ellipse(),
            StrokeThickness = 0,
            HeightRequest = 120,
            WidthRequest = 120,
            Margin = new Thickness(0, 0, 10, 0)
        };
        iconBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["BackgroundSoft"], (Color)Resources["DeepBlue700"]);

        var iconSource = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE8B5",
            Size = 56
        };
        iconSource.SetAppThemeColor(FontImageSource.ColorProperty, (Color)Resources["Black"], Colors.White);

        // The 100-unit image inside the 120-unit circle leaves a ring of badge colour.
        var icon = new Image
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Source = iconSource
        };
        iconBorder.Content = icon;
        grid.Children.Add(iconBorder);

        var textStack = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(textStack, 1);

        var timeLabel = new Label
        {
            FontSize = 60,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        timeLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Black"], Colors.White);
        // The escaped colon is always ':' while the unescaped one follows the culture's time
        // separator; HH is 24-hour, so 9:05:03 PM reads 21:05:03.
        timeLabel.SetBinding(Label.TextProperty, new Binding("CurrentDateTime", stringFormat: "{0: HH\\:mm:ss}"));
        textStack.Children.Add(timeLabel);

        var dateLabel = new Label
        {
            FontSize = 20,
            HorizontalOptions = LayoutOptions.Center
        };
        dateLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Black"], Colors.White);
        // MMM gives the culture's abbreviated month name, so the third of March reads "03 Mar"
        // plus the year in English cultures.
        dateLabel.SetBinding(Label.TextProperty, new Binding("CurrentDateTime", stringFormat: "{0:dd MMM yyyy}"));
        textStack.Children.Add(dateLabel);

        grid.Children.Add(textStack);
        card.Content = grid;
        return card;
    }

    /// <summary>
    /// Wraps CreateSecondCardContent in the same way.
    /// </summary>
    private ControlTemplate CreateSecondCardTemplate()
    {
        return new ControlTemplate(CreateSecondCardContent);
    }
}
