/*
 * Builds in code the data template for one kiosk product tile, with each control bound to the
 * KioskProductItemModel that the list sets as its binding context. The factory runs once per
 * realised item and creates fresh views, gestures and bindings each time. Two attached properties
 * hold the model's image and text configuration objects on the views through two-way bindings, so
 * a value set on a view is written back to the model. Taps on the tile and on the info controls go
 * to commands on that same model.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;

namespace SelvoLio.Views;

public partial class KioskOrderMainVerticalView
{
    /// <summary>
    /// Registered as attached so any view, here the Image, can carry a UIImageConfig; it defaults
    /// to null and binds two-way.
    /// </summary>
    private static readonly BindableProperty ImageConfigProperty =
        BindableProperty.CreateAttached("ImageConfig", typeof(UIImageConfig), typeof(KioskOrderMainVerticalView), null, BindingMode.TwoWay);

    /// <summary>
    /// Shared by the name, price and unavailable labels, each bound to a different config property
    /// of the model.
    /// </summary>
    private static readonly BindableProperty TextConfigProperty =
        BindableProperty.CreateAttached("TextConfig", typeof(UITextConfig), typeof(KioskOrderMainVerticalView), null, BindingMode.TwoWay);

    // Modèle d'affichage d'un produit de la borne
    private static DataTemplate CreateProductItemTemplate() => new(() =>
    {
        // Passes the item itself as parameter so the one command knows which product was touched.
        var touchGesture = new TapGestureRecognizer()
            .Bind(TapGestureRecognizer.CommandProperty, getter: static (KioskProductItemModel m) => m.TouchItemCommand)
            .Bind(TapGestureRecognizer.CommandParameterProperty, getter: static (KioskProductItemModel m) => m);

        // Binding mode is given explicitly even though the property already defaults to TwoWay.
        var image = new Image()
            .Bind(ImageConfigProperty,
                getter: static (KioskProductItemModel m) => m.ImageConfig,
                setter: static (KioskProductItemModel m, UIImageConfig value) => m.ImageConfig = value,
                mode: BindingMode.TwoWay)
            .Bind(Image.SourceProperty, getter: static (KioskProductItemModel m) => m.ProductImageName);

        var nameLabel = new Label()
            .Bind(Label.TextProperty, getter: static (KioskProductItemModel m) => m.Name)
            .Bind(TextConfigProperty,
                getter: static (KioskProductItemModel m) => m.TextConfig,
                setter: static (KioskProductItemModel m, UITextConfig value) => m.TextConfig = value,
                mode: BindingMode.TwoWay);

        var priceLabel = new Label()
            .Bind(Label.TextProperty, getter: static (KioskProductItemModel m) => m.UnitPriceString)
            .Bind(TextConfigProperty,
                getter: static (KioskProductItemModel m) => m.PriceTextConfig,
                setter: static (KioskProductItemModel m, UITextConfig value) => m.PriceTextConfig = value,
                mode: BindingMode.TwoWay);

        // Shown only while IsUnavailable is true; its text and config still bind while hidden.
        var unavailableLabel = new Label()
            .Bind(VisualElement.IsVisibleProperty, getter: static (KioskProductItemModel m) => m.IsUnavailable)
            .Bind(Label.TextProperty,
                getter: static (KioskProductItemModel m) => m.UnavailableMessage,
                setter: static (KioskProductItemModel m, string value) => m.UnavailableMessage = value,
                mode: BindingMode.TwoWay)
            .Bind(TextConfigProperty,
                getter: static (KioskProductItemModel m) => m.UnavailableTextConfig,
                setter: static (KioskProductItemModel m, UITextConfig value) => m.UnavailableTextConfig = value,
                mode: BindingMode.TwoWay);

        var infoButton = new ImageButton()
            .Bind(ImageButton.CommandProperty, getter: static (KioskProductItemModel m) => m.ShowInfoProductCommand)
            .Bind(ImageButton.CommandParameterProperty, getter: static (KioskProductItemModel m) => m);

        // Its tap runs the same command as the info button, but with no parameter bound, so the
        // command receives null.
        var infoLabel = new Label()
            .Bind(Label.TextColorProperty, getter: static (KioskProductItemModel m) => m.TextColor);
        infoLabel.GestureRecognizers.Add(new TapGestureRecognizer()
            .Bind(TapGestureRecognizer.CommandProperty, getter: static (KioskProductItemModel m) => m.ShowInfoProductCommand));

        // The stack shows the children top to bottom in the order listed.
        var border = new Border
        {
            Content = new VerticalStackLayout
            {
                Children = { image, nameLabel, priceLabel, unavailableLabel, infoButton, infoLabel }
            }
        }
            .Bind(VisualElement.BackgroundColorProperty, getter: static (KioskProductItemModel m) => m.BackColorValue)
            .Bind(VisualElement.HeightRequestProperty, getter: static (KioskProductItemModel m) => m.HeightWithLabelAndImage)
            .Bind(Border.StrokeProperty, getter: static (KioskProductItemModel m) => m.BorderColorValue)
            .Bind(Border.StrokeThicknessProperty, getter: static (KioskProductItemModel m) => m.BorderWidth)
            .Bind(Border.StrokeShapeProperty, getter: static (KioskProductItemModel m) => m.BorderCornerRadius);
        // Attached to the border, so a tap anywhere on the tile that no child gesture or button
        // takes fires TouchItemCommand.
        border.GestureRecognizers.Add(touchGesture);

        return border;
    });
}
