/*
 * Builds the cell template for a kiosk product list and exposes the page's binding context as the
 * kiosk view model. The template's factory lambda runs once per realized item, producing a
 * bordered three-row grid whose colors, size, image, texts and overlays all bind to a
 * KioskProductItemModel. Tapping the tile sends the item to its touch command, while a top-right
 * info element targets the info command. An overlay bound to the item's unavailable flag sits
 * above the image and both labels.
 */
using System.Timers;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class KioskOrderMainHorizontalView : ContentPage
{
    internal KioskOrderMainViewModel KioskViewModel()
    {
        // Returns null if the binding context is not a KioskOrderMainViewModel.
        return BindingContext as KioskOrderMainViewModel;
    }

    private static DataTemplate CreateProductItemTemplate()
    {
        // Each call of the lambda builds new elements, so no control is shared between items; the
        // bindings resolve against whichever item becomes the border's binding context.
        return new DataTemplate(() =>
        {
            var itemBorder = new Border();
            itemBorder.SetBinding(VisualElement.BackgroundColorProperty, static (KioskProductItemModel item) => item.BackColorValue);
            itemBorder.SetBinding(VisualElement.HeightRequestProperty, static (KioskProductItemModel item) => item.HeightWithLabelAndImage);
            itemBorder.SetBinding(Border.StrokeProperty, static (KioskProductItemModel item) => item.BorderColorValue);
            itemBorder.SetBinding(Border.StrokeThicknessProperty, static (KioskProductItemModel item) => item.BorderWidth);
            itemBorder.SetBinding(Border.StrokeShapeProperty, static (KioskProductItemModel item) => item.BorderCornerRadius);

            var touchGesture = new TapGestureRecognizer();
            // The command is bound by property name, and the parameter binding below passes the
            // tapped model itself to that command.
            touchGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KioskProductItemModel.TouchItemCommand));
            touchGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, static (KioskProductItemModel item) => item);
            itemBorder.GestureRecognizers.Add(touchGesture);

            // The Star row takes whatever height the two Auto label rows leave, so with a 200
            // height request and labels measuring 30 and 20, the image gets 150.
            var itemGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            var productImage = new UIConfigImage();
            productImage.SetBinding(UIConfigImage.ImageConfigProperty, static (KioskProductItemModel item) => item.ImageConfig);
            productImage.SetBinding(UIConfigImage.ImageNameProperty, static (KioskProductItemModel item) => item.ProductImageName);
            itemGrid.Add(productImage, 0, 0);

            var nameLabel = new UIConfigLabel();
            nameLabel.SetBinding(UIConfigLabel.TextProperty, static (KioskProductItemModel item) => item.Name);
            nameLabel.SetBinding(UIConfigLabel.TextConfigProperty, static (KioskProductItemModel item) => item.TextConfig);
            itemGrid.Add(nameLabel, 0, 1);

            var priceLabel = new UIConfigLabel();
            priceLabel.SetBinding(UIConfigLabel.TextProperty, static (KioskProductItemModel item) => item.UnitPriceString);
            priceLabel.SetBinding(UIConfigLabel.TextConfigProperty, static (KioskProductItemModel item) => item.PriceTextConfig);
            itemGrid.Add(priceLabel, 0, 2);

            // Grid children sharing a cell draw in the order added, so this grid, added after the
            // image and labels, covers them when visible.
            var unavailableGrid = new Grid();
            unavailableGrid.SetBinding(VisualElement.IsVisibleProperty, static (KioskProductItemModel item) => item.IsUnavailable);
            var unavailableLabel = new UIConfigLabel();
            unavailableLabel.SetBinding(UIConfigLabel.TextProperty, static (KioskProductItemModel item) => item.UnavailableMessage);
            unavailableLabel.SetBinding(UIConfigLabel.TextConfigProperty, static (KioskProductItemModel item) => item.UnavailableTextConfig);
            unavailableGrid.Add(unavailableLabel);
            itemGrid.Add(unavailableGrid, 0, 0);
            // Spanning all three rows makes the overlay cover the name and price as well as the
            // image.
            Grid.SetRowSpan(unavailableGrid, 3);

            var infoGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            // The tap on this grid passes the item as parameter, unlike the button inside it,
            // which binds only the command.
            var infoGesture = new TapGestureRecognizer();
            infoGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KioskProductItemModel.ShowInfoProductCommand));
            infoGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, static (KioskProductItemModel item) => item);
            infoGrid.GestureRecognizers.Add(infoGesture);

            var infoButton = new Button();
            infoButton.SetBinding(Button.CommandProperty, nameof(KioskProductItemModel.ShowInfoProductCommand));
            infoButton.SetBinding(VisualElement.BackgroundColorProperty, static (KioskProductItemModel item) => item.ProductInfoLogoColorValue);
            infoGrid.Add(infoButton);
            // Added last, the info grid draws above the unavailable overlay in row 0, so it stays
            // reachable for unavailable items.
            itemGrid.Add(infoGrid, 0, 0);

            itemBorder.Content = itemGrid;
            return itemBorder;
        });
    }
}
