/*
 * Builds the row template for the kiosk cart overlay, so that each cart line becomes a rounded
 * border around a grid holding the product name, an edit button and a tappable delete area. Every
 * setting is a binding: colours, radii, sizes and text style come from the appearance config, and
 * content and commands come from the order line, all resolved against the row's binding context.
 * The method only returns the template, and the factory runs whenever the list creates a row.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskCartOverlayView : ContentView
{
    private DataTemplate CreateCartItemTemplate()
    {
        // The lambda runs for each row the list creates, so every row gets its own shapes, borders
        // and recognizers; a view can have only one parent, so these objects cannot be shared
        // between rows.
        return new DataTemplate(() =>
        {
            var itemShape = new RoundRectangle();
            // String paths resolve against the row's binding context, so that object has to expose
            // KioskAppearanceConfig; if a path does not resolve, the property keeps its default
            // value.
            itemShape.SetBinding(RoundRectangle.CornerRadiusProperty,
                "KioskAppearanceConfig.Cart.ProductItemButton.Border.CornerRadius");

            var itemBorder = new Border { StrokeShape = itemShape };
            itemBorder.SetBinding(VisualElement.BackgroundColorProperty,
                "KioskAppearanceConfig.Cart.ProductItemButton.Border.BackColor");
            itemBorder.SetBinding(Border.StrokeProperty,
                "KioskAppearanceConfig.Cart.ProductItemButton.Border.BorderColor");
            itemBorder.SetBinding(Border.StrokeThicknessProperty,
                "KioskAppearanceConfig.Cart.ProductItemButton.Border.BorderWidthOrDefault");

            var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty,
                nameof(KioskSalesOrderDetailModel.TranslatedName));
            nameLabel.SetBinding(ItemTextConfigProperty,
                "KioskAppearanceConfig.Cart.ProductItemButton.Text");

            var editButton = new Button();
            editButton.SetBinding(Button.CommandProperty,
                nameof(KioskSalesOrderDetailModel.EditCommand));
            // The path "." binds to the binding context itself, so EditCommand receives the whole
            // order line as its parameter.
            editButton.SetBinding(Button.CommandParameterProperty, ".");
            // Lines whose HasModifiers is false hide the edit button, leaving delete as the only
            // action on that row.
            editButton.SetBinding(VisualElement.IsVisibleProperty,
                nameof(KioskSalesOrderDetailModel.HasModifiers));
            editButton.SetBinding(VisualElement.BackgroundColorProperty,
                "KioskAppearanceConfig.General.Palette.Primary");

            var deleteShape = new RoundRectangle();
            deleteShape.SetBinding(RoundRectangle.CornerRadiusProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.CornerRadius");

            var deleteBorder = new Border { StrokeShape = deleteShape };
            deleteBorder.SetBinding(VisualElement.BackgroundColorProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.BackColor");
            deleteBorder.SetBinding(VisualElement.HeightRequestProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.HeightOrDefault");
            deleteBorder.SetBinding(Border.StrokeProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.BorderColor");
            deleteBorder.SetBinding(Border.StrokeThicknessProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.BorderWidthOrDefault");
            deleteBorder.SetBinding(VisualElement.WidthRequestProperty,
                "KioskAppearanceConfig.Cart.DeleteButton.Border.WidthOrDefault");
            // A tap on the delete border passes the whole order line to DeleteCommand, as edit does.
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                nameof(KioskSalesOrderDetailModel.DeleteCommand));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            deleteBorder.GestureRecognizers.Add(deleteTap);

            // The star column gives the name whatever width the two Auto columns leave over; for
            // example, in a 400-wide grid with buttons 60 and 48 wide, the name gets 292.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            grid.Add(nameLabel, 0, 0);
            grid.Add(editButton, 1, 0);
            grid.Add(deleteBorder, 2, 0);

            // The border is the template's root view, so it receives the order line as its binding
            // context and the grid and its children inherit it.
            itemBorder.Content = grid;
            return itemBorder;
        });
    }
}
