/*
 * Builds, in code, the visual tree for one up-sell product card whose bindings expect a
 * KioskCheckoutUpSellProductModel as binding context. A rounded Border holds a single-cell grid
 * with two layers: a three-row item grid (image, name, price) that reacts to taps, and an
 * "unavailable" overlay stacked on top of it. Item values are mostly bound OneTime, while the
 * overlay's look is bound to the appearance config on the BindingContext of the element named
 * "RootView". Converters are resolved by key through FindConverter, first from root's resources
 * and then from the application's.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskItemUpSellOverlayView : ContentView
{
    private sealed partial class UpSellItemTemplateLoader
    {
        /// <summary>
        /// Returns a new card on every call. OneTime bindings read the item's values once, when the
        /// binding context is applied, so later changes to those item properties do not refresh the
        /// card.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var card = new Border { Padding = new Thickness(0) };
            // If FindConverter finds no matching converter it returns null, and the binding then
            // runs without any converter.
            card.SetBinding(VisualElement.BackgroundColorProperty, static (KioskCheckoutUpSellProductModel item) => item.BackColor, mode: BindingMode.OneTime, converter: FindConverter("StringToColorConverter"));
            card.SetBinding(VisualElement.HeightRequestProperty, static (KioskCheckoutUpSellProductModel item) => item.HeightWithLabelAndImage, mode: BindingMode.OneTime);
            card.HorizontalOptions = LayoutOptions.Fill;
            card.SetBinding(Border.StrokeProperty, static (KioskCheckoutUpSellProductModel item) => item.BorderColor, mode: BindingMode.OneTime, converter: FindConverter("StringToColorConverter"));
            card.SetBinding(Border.StrokeThicknessProperty, static (KioskCheckoutUpSellProductModel item) => item.BorderWidth, mode: BindingMode.OneTime);
            card.VerticalOptions = LayoutOptions.Start;

            var cardShape = new RoundRectangle();
            cardShape.SetBinding(RoundRectangle.CornerRadiusProperty, static (KioskCheckoutUpSellProductModel item) => item.BorderCornerRadius, mode: BindingMode.OneTime, converter: FindConverter("StringToCornerRadiusConverter"));
            card.StrokeShape = cardShape;

            // cardContent has no row definitions, so itemGrid and the overlay share one cell, and
            // the overlay, added later, is drawn above the item grid.
            var cardContent = new Grid();

            // Row 0 is star-sized, so the image takes whatever height the auto-sized name and
            // price rows leave within the card's bound HeightRequest.
            var itemGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            // A single tap runs the item's AddToCartCommand, passing the whole item as the
            // parameter through Binding("."), and also raises root.OnItemTapped.
            var itemTap = new TapGestureRecognizer();
            itemTap.SetBinding(TapGestureRecognizer.CommandProperty, static (KioskCheckoutUpSellProductModel item) => item.AddToCartCommand, mode: BindingMode.OneTime);
            itemTap.Tapped += root.OnItemTapped;
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemTap.NumberOfTapsRequired = 1;
            itemGrid.GestureRecognizers.Add(itemTap);

            var productImage = new UIImageView();
            // This binding has no explicit mode and uses the property's default, unlike the
            // OneTime source binding below it.
            productImage.SetBinding(UIImageView.ImageConfigProperty, static (KioskCheckoutUpSellProductModel item) => item.ProductItemImageConfig);
            productImage.SetBinding(UIImageView.ImageSourceProperty, static (KioskCheckoutUpSellProductModel item) => item.ProductImageName, mode: BindingMode.OneTime, converter: FindConverter("ProductImageToImageSourceConverter"));
            itemGrid.Children.Add(productImage);

            var nameText = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(nameText, 1);
            nameText.SetBinding(UITextView.TextProperty, static (KioskCheckoutUpSellProductModel item) => item.Name, mode: BindingMode.OneTime);
            nameText.SetBinding(UITextView.TextConfigProperty, static (KioskCheckoutUpSellProductModel item) => item.ProductItemTextConfig);
            itemGrid.Children.Add(nameText);

            var priceText = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(priceText, 2);
            priceText.SetBinding(UITextView.TextProperty, static (KioskCheckoutUpSellProductModel item) => item.UnitPriceString, mode: BindingMode.OneTime);
            priceText.SetBinding(UITextView.TextConfigProperty, static (KioskCheckoutUpSellProductModel item) => item.ProductItemTextConfig);
            itemGrid.Children.Add(priceText);

            cardContent.Children.Add(itemGrid);

            // The overlay bindings below use this element as their source, so their paths start at
            // its BindingContext rather than at the item.
            object rootView = root.FindByName("RootView");

            var unavailableOverlay = new Border();
            Grid.SetRowSpan(unavailableOverlay, 3);
            unavailableOverlay.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.KioskAppearanceConfig.Order.UnavailableProductItem.Border.BackColor", converter: FindConverter("StringToColorConverter"), source: rootView));
            unavailableOverlay.HorizontalOptions = LayoutOptions.Fill;
            // Because the overlay is not input-transparent and sits above itemGrid, while it is
            // visible it takes the touches, and taps on an unavailable item do not reach itemTap.
            unavailableOverlay.InputTransparent = false;
            // OneWay, unlike the other item bindings, so the overlay appears or disappears when
            // IsUnavailable changes after the card is built.
            unavailableOverlay.SetBinding(VisualElement.IsVisibleProperty, static (KioskCheckoutUpSellProductModel item) => item.IsUnavailable, mode: BindingMode.OneWay);
            unavailableOverlay.StrokeThickness = 0d;
            unavailableOverlay.VerticalOptions = LayoutOptions.Fill;

            var overlayShape = new RoundRectangle();
            overlayShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("BindingContext.KioskAppearanceConfig.Order.UnavailableProductItem.Border.CornerRadius", converter: FindConverter("StringToCornerRadiusConverter"), source: rootView));
            unavailableOverlay.StrokeShape = overlayShape;

            // The label is centred and turned -30 degrees so it runs diagonally across the card.
            var unavailableText = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                Rotation = -30d
            };
            unavailableText.SetBinding(UITextView.TextConfigProperty, new Binding("BindingContext.KioskAppearanceConfig.Order.UnavailableProductText", source: rootView));
            unavailableText.VerticalOptions = LayoutOptions.Center;
            unavailableOverlay.Content = unavailableText;

            cardContent.Children.Add(unavailableOverlay);
            card.Content = cardContent;
            return card;
        }

        /// <summary>
        /// Because of the short-circuiting ||, application resources are searched only when root
        /// lacks the key, and a null Application.Current counts as not found. The 'as' cast returns
        /// null if the value found is not an IValueConverter.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (root.Resources.TryGetValue(key, out object converter)
                || (Application.Current?.Resources.TryGetValue(key, out converter) ?? false))
            {
                return converter as IValueConverter;
            }

            return null;
        }
    }
}
