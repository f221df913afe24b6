using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;
#if WINDOWS
using Windows.UI.Popups;
#endif
using Color = Microsoft.Maui.Graphics.Color;

namespace SelvoLio.Views;

public partial class KioskOrderMainHorizontalView : ContentPage
{

    /// <summary>
    /// Builds one product tile. Most bindings are OneTime because the product's look is fixed once
    /// the tile is built, while IsUnavailable is OneWay so the grey-out can follow later changes.
    /// </summary>
    private object CreateProductItemView()
    {
        var itemBorder = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start
        };
        itemBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Style.BackColor", BindingMode.OneTime));
        itemBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("Style.TileHeight", BindingMode.OneTime));
        itemBorder.SetBinding(Border.StrokeProperty, new Binding("Style.BorderColor", BindingMode.OneTime));
        itemBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("Style.BorderWidth", BindingMode.OneTime));

        var itemShape = new RoundRectangle();
        itemShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("Style.CornerRadius", BindingMode.OneTime));
        itemBorder.StrokeShape = itemShape;

        // The image row takes whatever height the name and price rows leave over.
        var itemGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };

        var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TouchItemCommand", BindingMode.OneTime));
        // Passes the product itself to the command, so one shared command can tell which tile was
        // tapped.
        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        // The Tapped handler runs in addition to the bound command; both fire on a single tap.
        tapGesture.Tapped += OnItemTapped;
        itemGrid.GestureRecognizers.Add(tapGesture);

        var productImage = new UIImageView();
        Grid.SetRow(productImage, 0);
        productImage.SetBinding(UIImageView.ImageConfigProperty, new Binding("ImageConfig"));
        productImage.SetBinding(UIImageView.ImageSourceProperty, new Binding("ProductImage", BindingMode.OneTime));
        itemGrid.Children.Add(productImage);

        var nameText = new UITextView();
        Grid.SetRow(nameText, 1);
        nameText.SetBinding(UITextView.TextProperty, new Binding("Name", BindingMode.OneTime));
        nameText.SetBinding(UITextView.TextConfigProperty, new Binding("TextConfig"));
        itemGrid.Children.Add(nameText);

        var priceText = new UITextView { HorizontalOptions = LayoutOptions.Center };
        Grid.SetRow(priceText, 2);
        priceText.SetBinding(UITextView.TextProperty, new Binding("UnitPriceString", BindingMode.OneTime));
        priceText.SetBinding(UITextView.TextConfigProperty, new Binding("PriceTextConfig"));
        itemGrid.Children.Add(priceText);

        // The overlay is a half-transparent grey laid over the whole tile. Because it is not
        // input-transparent, it takes taps while visible, so an unavailable product cannot be
        // selected through it.
        var unavailableBorder = new Border
        {
            BackgroundColor = new Color(0.5019608f, 0.5019608f, 0.5019608f, 0.6666667f),
            HorizontalOptions = LayoutOptions.Fill,
            InputTransparent = false,
            StrokeThickness = 0,
            VerticalOptions = LayoutOptions.Fill,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0) }
        };
        // Spans all three rows so it covers image, name and price alike.
        Grid.SetRowSpan(unavailableBorder, 3);
        unavailableBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUnavailable", BindingMode.OneWay));

        var unavailableText = new UITextView
        {
            HorizontalOptions = LayoutOptions.Center,
            Rotation = -30,
            VerticalOptions = LayoutOptions.Center
        };
        unavailableText.SetBinding(UITextView.TextProperty, new Binding("UnavailableMessage"));
        unavailableText.SetBinding(UITextView.TextConfigProperty, new Binding("UnavailableTextConfig"));
        unavailableBorder.Content = unavailableText;
        // Added after the image and texts so it is drawn on top of them.
        itemGrid.Children.Add(unavailableBorder);

        var infoButton = new ImageButton
        {
            Margin = new Thickness(4),
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0,
            HeightRequest = 48,
            HorizontalOptions = LayoutOptions.End,
            Padding = new Thickness(0),
            CornerRadius = 25,
            Style = (Style)FindTemplateResource("TransparentImageButton"),
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 48
        };
        infoButton.SetBinding(ImageButton.CommandProperty, new Binding("ShowInfoProductCommand", BindingMode.OneTime));
        infoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
        // Hides the info button when no ShowInfoProductCommand is bound, so a tile never shows a
        // button that does nothing.
        infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowInfoProductCommand", BindingMode.OneTime,
            (IValueConverter)FindTemplateResource("ObjectToBoolConverter")));

        var infoIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindTemplateResource("IconInfo"),
            Size = 64
        };
        infoIcon.SetBinding(FontImageSource.ColorProperty, new Binding("Style.InfoColor", BindingMode.OneTime));
        infoButton.Source = infoIcon;
        // Added last so the button sits above the grey overlay and stays tappable even on an
        // unavailable product.
        itemGrid.Children.Add(infoButton);

        itemBorder.Content = itemGrid;
        return itemBorder;
    }

    /// <summary>
    /// Looks the key up in the page's own resources first, so a page-level entry overrides an
    /// application-level one with the same key.
    /// </summary>
    private object FindTemplateResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // Falls back to application-wide resources when the page has no such key; returns null if
        // neither has it, so the casts at the call sites get null rather than an exception.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
