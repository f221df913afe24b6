/*
 * Builds, in code, the visual tree for one item of the set-product overlay: a rounded border
 * holding a three-row grid with picture, name, extra price, quantity badge, selection check mark
 * and info button. Per-item values such as colors, texts, quantity and commands bind to
 * KioskSetProductItemModel properties on each item's BindingContext. Shared appearance settings
 * bind through the BindingContext of the element named SetOverlayRoot instead. Converters, glyphs
 * and styles come from FindResource, which looks in the root's resources first and then in the
 * application's. Each call to LoadDataTemplate creates a fresh set of controls.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Shapes = Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskSalesOrderDetailSetOverlayView : ContentView
{
    private sealed partial class bsj
    {
        internal object LoadDataTemplate()
        {
            // Null when root is not an Element; otherwise whatever FindByName returns for
            // SetOverlayRoot, used below as the source of every appearance-config binding.
            object overlayRoot = (root as Element)?.FindByName("SetOverlayRoot");
            // One converter instance serves six color bindings: background, stroke, badge fill,
            // check stroke, check glyph color and info icon color. A missing resource casts to a
            // null converter without throwing.
            IValueConverter stringToColorConverter = (IValueConverter)FindResource("StringToColorConverter");

            var itemBorder = new Border
            {
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start
            };
            itemBorder.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(KioskSetProductItemModel.BackColor), converter: stringToColorConverter));
            // Every item takes its height from HeightWithLabelAndImage rather than from its
            // content.
            itemBorder.SetBinding(VisualElement.HeightRequestProperty,
                new Binding(nameof(KioskSetProductItemModel.HeightWithLabelAndImage)));
            itemBorder.SetBinding(Border.StrokeProperty,
                new Binding(nameof(KioskSetProductItemModel.BorderColor), converter: stringToColorConverter));
            itemBorder.SetBinding(Border.StrokeThicknessProperty,
                new Binding(nameof(KioskSetProductItemModel.BorderWidth)));

            // The corner radius string goes through its own converter, and the shape becomes the
            // StrokeShape so the stroke follows the rounded outline.
            var itemShape = new Shapes.RoundRectangle();
            itemShape.SetBinding(Shapes.RoundRectangle.CornerRadiusProperty,
                new Binding(nameof(KioskSetProductItemModel.CornerRadius),
                    converter: (IValueConverter)FindResource("StringToCornerRadiusConverter")));
            itemBorder.StrokeShape = itemShape;

            // Row 0 is star-sized, so the picture gets whatever height remains after the two Auto
            // rows are measured for the name and for the price and badge.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            // Binding.SelfPath passes the item's own BindingContext, so TouchCommand receives the
            // tapped item model as its parameter.
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(KioskSetProductItemModel.TouchCommand)));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding(Binding.SelfPath));
            grid.GestureRecognizers.Add(tapGesture);

            // Product picture
            var productImage = new UIImageView();
            Grid.SetRow(productImage, 0);
            // The config path starts at the overlay root's BindingContext, so every item shares
            // one image configuration.
            productImage.SetBinding(UIImageView.ImageConfigProperty,
                new Binding("BindingContext.KioskAppearanceConfig.ProductSet.ProductItemButton.Image", source: overlayRoot));
            // OneTime means the source is resolved once when the item gets its BindingContext;
            // later changes to ProductImageName do not reload the picture.
            productImage.SetBinding(UIImageView.ImageSourceProperty,
                new Binding(nameof(KioskSetProductItemModel.ProductImageName), BindingMode.OneTime,
                    (IValueConverter)FindResource("ProductImageToImageSourceConverter")));
            grid.Children.Add(productImage);

            // Product name
            var nameText = new UITextView { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(nameText, 1);
            nameText.SetBinding(UITextView.TextProperty,
                new Binding(nameof(KioskSetProductItemModel.Name)));
            nameText.SetBinding(UITextView.TextConfigProperty,
                new Binding("BindingContext.KioskAppearanceConfig.ProductSet.TitleProductName", source: overlayRoot));
            grid.Children.Add(nameText);

            // Extra price
            var priceText = new UITextView { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(priceText, 2);
            // Visibility comes from DecimalNullOrEmptyToBoolConverter applied to SetUnitSellPrice.
            priceText.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(KioskSetProductItemModel.SetUnitSellPrice),
                    converter: (IValueConverter)FindResource("DecimalNullOrEmptyToBoolConverter")));
            // The C format uses the current culture, so a price of 1.5 under en-US reads
            // "(+$1.50)".
            priceText.SetBinding(UITextView.TextProperty,
                new Binding(nameof(KioskSetProductItemModel.SetUnitSellPrice), stringFormat: "(+{0:C})"));
            priceText.SetBinding(UITextView.TextConfigProperty,
                new Binding("BindingContext.KioskAppearanceConfig.ProductSet.TitleProductPrice", source: overlayRoot));
            grid.Children.Add(priceText);

            // Quantity badge
            var badgeBorder = new Border
            {
                Margin = new Thickness(0d, 2d, 0d, 8d),
                Padding = new Thickness(8d, 2d),
                HeightRequest = 24d,
                HorizontalOptions = LayoutOptions.Center,
                Stroke = Brush.Transparent,
                StrokeThickness = 0d,
                StrokeShape = new Shapes.RoundRectangle { CornerRadius = new CornerRadius(12d) }
            };
            // The badge is placed in row 2, the same cell as the price text, and is added after
            // it.
            Grid.SetRow(badgeBorder, 2);
            badgeBorder.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(KioskSetProductItemModel.BorderColor), converter: stringToColorConverter));
            badgeBorder.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(KioskSetProductItemModel.ShowBadge)));

            var qtyLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 11d,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Colors.White,
                VerticalOptions = LayoutOptions.Center
            };
            // The "0" custom format drops decimals with rounding, so a Qty of 2 shows "x2" and 2.6
            // shows "x3".
            qtyLabel.SetBinding(Label.TextProperty,
                new Binding(nameof(KioskSetProductItemModel.Qty), stringFormat: "x{0:0}"));
            badgeBorder.Content = qtyLabel;
            grid.Children.Add(badgeBorder);

            // Selection check mark
            var checkBorder = new Border
            {
                Margin = new Thickness(6d, 6d, 0d, 0d),
                BackgroundColor = Colors.White,
                HeightRequest = 26d,
                HorizontalOptions = LayoutOptions.Start,
                StrokeThickness = 2d,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 26d,
                StrokeShape = new Shapes.Ellipse()
            };
            // Spanning all three rows lets the circle sit at the grid's top-left corner regardless
            // of row heights. It is shown only when IsSelected is true.
            Grid.SetRowSpan(checkBorder, 3);
            checkBorder.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(KioskSetProductItemModel.IsSelected)));
            checkBorder.SetBinding(Border.StrokeProperty,
                new Binding(nameof(KioskSetProductItemModel.BorderColor), converter: stringToColorConverter));

            var checkLabel = new Label
            {
                FontFamily = "MaterialIcons",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The glyph is copied from the resource once at build time, not bound dynamically, so
            // later changes to IconCheck do not reach existing items.
            checkLabel.SetValue(Label.TextProperty, FindResource("IconCheck"));
            checkLabel.SetBinding(Label.TextColorProperty,
                new Binding(nameof(KioskSetProductItemModel.BorderColor), converter: stringToColorConverter));
            checkBorder.Content = checkLabel;
            grid.Children.Add(checkBorder);

            // Info button
            var infoIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Size = 64d
            };
            // Like the check glyph, IconInfo is read once here, while the icon color stays bound
            // to TextColor.
            infoIcon.SetValue(FontImageSource.GlyphProperty, FindResource("IconInfo"));
            infoIcon.SetBinding(FontImageSource.ColorProperty,
                new Binding(nameof(KioskSetProductItemModel.TextColor), converter: stringToColorConverter));

            var infoButton = new ImageButton
            {
                Margin = new Thickness(4d),
                Padding = new Thickness(0d),
                BackgroundColor = Colors.Transparent,
                BorderWidth = 0d,
                CornerRadius = 25,
                HeightRequest = 48d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 48d,
                Source = infoIcon
            };
            // As with the tap gesture, the item model itself is passed as the command parameter.
            infoButton.SetBinding(ImageButton.CommandProperty,
                new Binding(nameof(KioskSetProductItemModel.InfoCommand)));
            infoButton.SetBinding(ImageButton.CommandParameterProperty,
                new Binding(Binding.SelfPath));
            // The button is shown or hidden according to what ObjectToBoolConverter returns for
            // the InfoCommand value.
            infoButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(KioskSetProductItemModel.InfoCommand),
                    converter: (IValueConverter)FindResource("ObjectToBoolConverter")));
            // Explicitly set values such as Margin and BackgroundColor take precedence over the
            // style's setters, regardless of assignment order.
            infoButton.SetValue(VisualElement.StyleProperty, FindResource("TransparentImageButton"));
            // Added last, so the button is drawn above the picture in the top-right corner and
            // receives taps there before the grid's gesture.
            grid.Children.Add(infoButton);

            itemBorder.Content = grid;
            return itemBorder;
        }

        /// <summary>
        /// Returns the first match for key, checking root's resources only when root is a
        /// VisualElement, then Application.Current's resources. Returns null when neither has the
        /// key.
        /// </summary>
        private object FindResource(string key)
        {
            object value = null;
            if (root is VisualElement element && element.Resources.TryGetValue(key, out value))
                return value;
            // Application.Current can be null, in which case only the root's resources are
            // searched.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
