/*
 * Builds, in code, the shared row template for the kiosk's product-modifier list, one bordered row
 * per KioskModifierSalesOrderDetailModel. Row color, height, border and corner radius bind
 * straight to the item, and a tap anywhere on the row sends the item to its AddToCartCommand. The
 * name, price, minus button and quantity labels each sit in a ContentView host whose
 * BindingContext is moved to an appearance object under the item's KioskAppearanceConfig. Their
 * inner bindings therefore go through FromItem, which climbs back to the nearest ancestor context
 * of the item type.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskDetailModifierOverlayView : ContentView
{
    /// <summary>
    /// Prefix for binding paths that start at the row's item and lead into its appearance settings;
    /// each host below adds the name of the sub-object it needs.
    /// </summary>
    private const string ProductModifierPath = "KioskAppearanceConfig.ProductModifier";

    /// <summary>
    /// One relative source shared by every FromItem binding; it walks up the visual tree and takes
    /// the first BindingContext that is a KioskModifierSalesOrderDetailModel, so it skips past
    /// hosts whose context was moved to an appearance object.
    /// </summary>
    private static readonly RelativeBindingSource ItemSource =
        new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(KioskModifierSalesOrderDetailModel));

    /// <summary>
    /// Built once, when the type is first used; the factory lambda runs for each row the template
    /// realizes, so rows never share views or bindings.
    /// </summary>
    public static DataTemplate ModifierItemTemplate { get; } = CreateModifierItemTemplate();

    private static Binding FromItem(string path) => new Binding(path, source: ItemSource);

    private static DataTemplate CreateModifierItemTemplate()
    {
        return new DataTemplate(() =>
        {
            // Row
            var row = new Border();
            // Plain paths like these resolve against the row's own BindingContext, which is the
            // item the template is applied to.
            row.SetBinding(VisualElement.BackgroundColorProperty, nameof(KioskModifierSalesOrderDetailModel.BackColor));
            row.SetBinding(VisualElement.HeightRequestProperty, nameof(KioskModifierSalesOrderDetailModel.ItemHeightRequest));
            row.SetBinding(Border.StrokeProperty, nameof(KioskModifierSalesOrderDetailModel.BorderColor));
            row.SetBinding(Border.StrokeThicknessProperty, nameof(KioskModifierSalesOrderDetailModel.BorderWidth));

            var rowShape = new RoundRectangle();
            rowShape.SetBinding(RoundRectangle.CornerRadiusProperty, nameof(KioskModifierSalesOrderDetailModel.CornerRadius));
            row.StrokeShape = rowShape;

            // Product name
            var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.Name)));
            var nameHost = new ContentView { Content = nameLabel };
            // Moves the host's context to the button-text appearance object, reached through the
            // item; the label inherits that object, so its Text must use FromItem, since a plain
            // Name path would be looked up on the appearance object.
            nameHost.SetBinding(BindableObject.BindingContextProperty, ProductModifierPath + ".ProductItemButton.Text");

            var addToCart = new TapGestureRecognizer();
            addToCart.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KioskModifierSalesOrderDetailModel.AddToCartCommand));
            // "." passes the item itself as the parameter, so AddToCartCommand receives the tapped
            // row's item.
            addToCart.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            row.GestureRecognizers.Add(addToCart);

            // Checkbox
            var checkbox = new Border { WidthRequest = 28, HeightRequest = 28, VerticalOptions = LayoutOptions.Center };
            // The checkbox and the round selection mark share grid cell (0,0); this binding shows
            // the checkbox when IsCheckbox is true, and the inverted binding on the mark shows the
            // mark otherwise.
            checkbox.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskModifierSalesOrderDetailModel.IsCheckbox));
            checkbox.SetBinding(Border.StrokeProperty, nameof(KioskModifierSalesOrderDetailModel.BorderColor));

            var checkMark = new BoxView { Margin = 4 };
            checkMark.SetBinding(BoxView.ColorProperty, nameof(KioskModifierSalesOrderDetailModel.BorderColor));
            // The square mark fills the 28-unit box minus a 4-unit margin, and shows only while
            // the item is selected.
            checkMark.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskModifierSalesOrderDetailModel.IsSelected));
            checkbox.Content = checkMark;
            checkbox.SetBinding(VisualElement.BackgroundColorProperty, nameof(KioskModifierSalesOrderDetailModel.CheckboxBackgroundColor));

            // Selection mark
            var selectionMark = new Border
            {
                WidthRequest = 28,
                HeightRequest = 28,
                VerticalOptions = LayoutOptions.Center,
                StrokeShape = new Ellipse()
            };
            selectionMark.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(KioskModifierSalesOrderDetailModel.IsCheckbox), converter: new InvertedBoolConverter()));
            selectionMark.SetBinding(Border.StrokeProperty, nameof(KioskModifierSalesOrderDetailModel.BorderColor));

            var selectionDot = new Ellipse { Margin = 6 };
            selectionDot.SetBinding(Shape.FillProperty, nameof(KioskModifierSalesOrderDetailModel.BorderColor));
            // With a 6-unit margin inside the 28-unit circle, the dot is 16 units wide; it shows
            // only while the item is selected.
            selectionDot.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskModifierSalesOrderDetailModel.IsSelected));
            selectionMark.Content = selectionDot;

            // Price
            var priceLabel = new Label { VerticalOptions = LayoutOptions.Center };
            priceLabel.SetBinding(Label.TextProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.UnitPrice)));
            var priceHost = new ContentView { Content = priceLabel };
            // Same host pattern as the name: the text is the item's UnitPrice, while the context
            // is the price-text appearance object.
            priceHost.SetBinding(BindableObject.BindingContextProperty, ProductModifierPath + ".ProductItemPriceText");

            // Counter
            var counter = new HorizontalStackLayout { Spacing = 8, VerticalOptions = LayoutOptions.Center };
            // The counter shows only for counter items, and its minus button and quantity also
            // need IsSelected, so an unselected counter row shows nothing in this column.
            counter.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskModifierSalesOrderDetailModel.IsCounter));

            var minusButton = new Button { Text = "-" };
            minusButton.SetBinding(VisualElement.IsVisibleProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.IsSelected)));
            minusButton.SetBinding(Button.CommandProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.MinusQtyCommand)));
            var minusHost = new ContentView { Content = minusButton };
            // The minus button and quantity badge take the config's button and badge objects as
            // context, so their visibility, command and text bindings go through FromItem to reach
            // the item.
            minusHost.SetBinding(BindableObject.BindingContextProperty, ProductModifierPath + ".PlusMinusQuantityButton");

            var qtyLabel = new Label { VerticalOptions = LayoutOptions.Center };
            qtyLabel.SetBinding(VisualElement.IsVisibleProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.IsSelected)));
            qtyLabel.SetBinding(Label.TextProperty, FromItem(nameof(KioskModifierSalesOrderDetailModel.Qty)));
            var qtyBadge = new ContentView { Content = qtyLabel };
            qtyBadge.SetBinding(BindableObject.BindingContextProperty, ProductModifierPath + ".QuantityBadge");

            counter.Children.Add(minusHost);
            counter.Children.Add(qtyBadge);

            // Column 0 holds the checkbox or mark, column 1 the name and takes the leftover width,
            // and columns 2 and 3 hold price and counter, sized to their content.
            var layout = new Grid
            {
                ColumnSpacing = 12,
                Padding = new Thickness(12, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            layout.Add(checkbox, 0, 0);
            layout.Add(selectionMark, 0, 0);
            layout.Add(nameHost, 1, 0);
            layout.Add(priceHost, 2, 0);
            layout.Add(counter, 3, 0);

            row.Content = layout;
            return row;
        });
    }
}
