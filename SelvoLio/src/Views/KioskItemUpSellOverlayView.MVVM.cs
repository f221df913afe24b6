/*
 * Builds the card shown for one up-sell product, with every visual value bound to properties of a
 * KioskCheckoutUpSellProductModel that is supplied as binding context. Two attached properties
 * carry image and text configuration objects onto plain Image and Label controls. The card method
 * creates the controls, binds them, layers an unavailable overlay over the product details, and
 * wraps everything in a tappable rounded border.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskItemUpSellOverlayView : ContentView
{
    /// <summary>
    /// Attached, so any BindableObject can hold it. It defaults to null and binds two-way unless a
    /// binding says otherwise; no change callback is registered here.
    /// </summary>
    public static readonly BindableProperty ImageConfigProperty =
        BindableProperty.CreateAttached("ImageConfig", typeof(UIImageConfig), typeof(KioskItemUpSellOverlayView), null, BindingMode.TwoWay);

    public static readonly BindableProperty TextConfigProperty =
        BindableProperty.CreateAttached("TextConfig", typeof(UITextConfig), typeof(KioskItemUpSellOverlayView), null, BindingMode.TwoWay);

    /// <summary>
    /// Static get/set pair that XAML and code use to read or write the attached value on a given
    /// object.
    /// </summary>
    public static UIImageConfig? GetImageConfig(BindableObject view) => (UIImageConfig?)view.GetValue(ImageConfigProperty);

    public static void SetImageConfig(BindableObject view, UIImageConfig? value) => view.SetValue(ImageConfigProperty, value);

    public static UITextConfig? GetTextConfig(BindableObject view) => (UITextConfig?)view.GetValue(TextConfigProperty);

    public static void SetTextConfig(BindableObject view, UITextConfig? value) => view.SetValue(TextConfigProperty, value);

    /// <summary>
    /// Returns a new, unshared control tree on each call, and does not set a binding context
    /// itself, so it must get one whose properties match the paths below.
    /// </summary>
    private View CreateUpSellProductView()
    {
        var image = new Image();
        image.SetBinding(ImageConfigProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.ProductItemImageConfig), BindingMode.TwoWay));
        // Binds the element's own context to the whole inherited item, so the paths above and
        // below resolve against that same product.
        image.SetBinding(BindingContextProperty, new Binding("."));
        image.SetBinding(Image.SourceProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.ProductImageName)));

        var nameLabel = new Label();
        nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.Name)));
        nameLabel.SetBinding(TextConfigProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.ProductItemTextConfig), BindingMode.TwoWay));
        nameLabel.SetBinding(BindingContextProperty, new Binding("."));

        var priceLabel = new Label();
        priceLabel.SetBinding(Label.TextProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.UnitPriceString)));
        priceLabel.SetBinding(TextConfigProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.ProductItemTextConfig), BindingMode.TwoWay));
        priceLabel.SetBinding(BindingContextProperty, new Binding("."));

        var unavailableOverlay = new Grid();
        unavailableOverlay.SetBinding(IsVisibleProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.IsUnavailable)));
        unavailableOverlay.SetBinding(BindingContextProperty, new Binding("."));

        // The stack and the overlay share the grid's single cell, so the overlay, added later,
        // draws on top of the image and labels whenever IsUnavailable is true.
        var content = new Grid
        {
            Children =
            {
                new VerticalStackLayout
                {
                    Children = { image, nameLabel, priceLabel }
                },
                unavailableOverlay
            }
        };

        var shape = new RoundRectangle();
        shape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.BorderCornerRadius)));

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.AddToCartCommand)));
        // The product model itself is the command parameter, so one shared command can tell which
        // product was tapped.
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

        var border = new Border
        {
            StrokeShape = shape,
            Content = content
        };
        // Colour, height and stroke are set per item from the model, not fixed here.
        border.SetBinding(BackgroundColorProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.BackColor)));
        border.SetBinding(HeightRequestProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.HeightWithLabelAndImage)));
        border.SetBinding(Border.StrokeProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.BorderColor)));
        border.SetBinding(Border.StrokeThicknessProperty, new Binding(nameof(KioskCheckoutUpSellProductModel.BorderWidth)));
        border.GestureRecognizers.Add(tap);

        return border;
    }
}
