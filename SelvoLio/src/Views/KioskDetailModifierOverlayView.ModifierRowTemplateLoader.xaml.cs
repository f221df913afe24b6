/*
 * Builds in code the visual tree for one modifier row and returns it, with every binding left
 * without a source so it resolves against whatever BindingContext the returned element gets. The
 * row is a rounded Border. Inside it, a centered name text is overlaid by a three-column grid: a
 * tappable selection area on the left and quantity controls on the right. Converters and the check
 * icon are fetched by key through FindResource. FindResource searches the parentValues elements in
 * order, then root, then the application, and throws when none holds the key. Radio versus
 * checkbox, and counter versus simple badge, are switched purely by visibility bindings on
 * IsCheckbox, IsCounter, IsSelected and ShowSimpleBadge.
 */
using System.Collections.Generic;
using SelvoLio.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace SelvoLio.Views;



public partial class KioskDetailModifierOverlayView : ContentView
{
    private sealed partial class bsb
    {
        /// <summary>
        /// Each call builds a fresh, independent tree, so no controls are shared between rows. The
        /// result is typed as object, but the value returned is the outer Border.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // All resource lookups run before any control is created, so a missing key throws
            // KeyNotFoundException before anything is built.
            var stringToColorConverter = (IValueConverter)FindResource("StringToColorConverter");
            var stringToCornerRadiusConverter = (IValueConverter)FindResource("StringToCornerRadiusConverter");
            var inverseBoolConverter = (IValueConverter)FindResource("InverseBoolConverter");
            var decimalNullOrEmptyToBoolConverter = (IValueConverter)FindResource("DecimalNullOrEmptyToBoolConverter");

            var rowBorder = new Border
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill
            };
            // Background and stroke both take strings from the data context and turn them into
            // colors through the same converter.
            rowBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", converter: stringToColorConverter));
            rowBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("ItemHeightRequest"));
            rowBorder.SetBinding(Border.StrokeProperty, new Binding("BorderColor", converter: stringToColorConverter));
            rowBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("BorderWidth"));
            var rowShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle();
            // Corner radius also arrives as a string, converted per row, so each item can carry
            // its own rounding.
            rowShape.SetBinding(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new Binding("CornerRadius", converter: stringToCornerRadiusConverter));
            rowBorder.StrokeShape = rowShape;

            // rootGrid defines no rows or columns, so nameText and contentGrid share one cell and
            // overlap: the name stays centered across the full row while the controls sit at its
            // edges.
            var rootGrid = new Grid();

            var nameText = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // OneTime reads Name only when the context is first applied; later changes to Name do
            // not refresh this text.
            nameText.SetBinding(UITextView.TextProperty, new Binding("Name", BindingMode.OneTime));
            nameText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.ProductItemButton.Text"));
            rootGrid.Children.Add(nameText);

            // The Auto, Star, Auto columns let the empty Star column absorb the spare width, which
            // pushes the quantity controls in column 2 to the right edge.
            var contentGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)),
                VerticalOptions = LayoutOptions.Center
            };

            var selectionGrid = new Grid
            {
                Padding = new Thickness(14, 14, 6, 14),
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)),
                ColumnSpacing = 12,
                VerticalOptions = LayoutOptions.Center
            };
            // Column 0 is sized Auto, so the tappable area is only as wide as the indicator plus
            // the price.
            Grid.SetColumn(selectionGrid, 0);
            // The tap and the press behaviour are both attached to selectionGrid, so its padding
            // enlarges the touch target around the indicator.
            selectionGrid.Behaviors.Add(new PressTouchBehavior());
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddToCartCommand"));
            // The "." path passes the row's whole data object as the parameter of
            // AddToCartCommand.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            selectionGrid.GestureRecognizers.Add(tapGesture);

            var selectionStack = new HorizontalStackLayout
            {
                Spacing = 12,
                VerticalOptions = LayoutOptions.Center
            };

            var radioBorder = new Border
            {
                Padding = new Thickness(5),
                BackgroundColor = Colors.Transparent,
                HeightRequest = 26,
                HorizontalOptions = LayoutOptions.Center,
                StrokeThickness = 2,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 26,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.Ellipse()
            };
            Grid.SetColumn(radioBorder, 0);
            // The radio ring shows only when IsCheckbox is false, and the checkbox at 112 only
            // when it is true, so at most one indicator is visible per row.
            radioBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCheckbox", converter: inverseBoolConverter));
            radioBorder.SetBinding(Border.StrokeProperty, new Binding("BorderColor", converter: stringToColorConverter));

            var radioDot = new BoxView { CornerRadius = new CornerRadius(5) };
            radioDot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BorderColor", converter: stringToColorConverter));
            // The inner dot follows IsSelected, so an unselected radio shows only the empty ring.
            radioDot.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            radioBorder.Content = radioDot;
            selectionStack.Children.Add(radioBorder);

            var checkboxShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(4) };
            var checkboxBorder = new Border
            {
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Start,
                StrokeThickness = 2,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 24,
                StrokeShape = checkboxShape
            };
            Grid.SetColumn(checkboxBorder, 0);
            checkboxBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CheckboxBackgroundColor", converter: stringToColorConverter));
            checkboxBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCheckbox"));
            checkboxBorder.SetBinding(Border.StrokeProperty, new Binding("BorderColor", converter: stringToColorConverter));

            var checkLabel = new Label
            {
                FontFamily = "MaterialIcons",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Colors.White,
                VerticalOptions = LayoutOptions.Center
            };
            checkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            // SetValue assigns the icon glyph once at build time rather than binding it, so it
            // does not follow later resource changes.
            checkLabel.SetValue(Label.TextProperty, FindResource("IconCheck"));
            checkboxBorder.Content = checkLabel;
            selectionStack.Children.Add(checkboxBorder);

            var priceText = new UITextView();
            // Price visibility depends on the converter result for UnitPrice, independent of the
            // text binding below.
            priceText.SetBinding(VisualElement.IsVisibleProperty, new Binding("UnitPrice", converter: decimalNullOrEmptyToBoolConverter));
            // For example, a UnitPrice of 1.5 renders as "(+1.5€)" under a culture that uses a dot
            // as the decimal separator.
            priceText.SetBinding(UITextView.TextProperty, new Binding("UnitPrice", stringFormat: "(+{0}€)"));
            priceText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.ProductItemPriceText"));
            selectionStack.Children.Add(priceText);

            selectionGrid.Children.Add(selectionStack);
            contentGrid.Children.Add(selectionGrid);

            var quantityStack = new HorizontalStackLayout
            {
                Padding = new Thickness(0, 14, 14, 14),
                Spacing = 8,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // This stack is placed in the third, Auto-sized column and aligned to its end.
            Grid.SetColumn(quantityStack, 2);

            var counterStack = new HorizontalStackLayout
            {
                Spacing = 6,
                VerticalOptions = LayoutOptions.Center
            };
            // The minus button, badge and plus button each also bind to IsSelected, so they appear
            // only when both IsCounter and IsSelected are true.
            counterStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCounter"));

            var minusButton = new UIVButtonView();
            minusButton.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Center);
            minusButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            minusButton.SetValue(UIVButtonView.ButtonVerticalOptionsProperty, LayoutOptions.Center);
            // Minus uses MinusQtyCommand without a parameter. Plus, at 174, reuses
            // AddToCartCommand, also without the "." parameter the tap gesture sends.
            minusButton.SetBinding(UIVButtonView.CommandProperty, new Binding("MinusQtyCommand"));
            minusButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.PlusMinusQuantityButton"));
            minusButton.SetValue(UIVButtonView.TextProperty, "-");
            counterStack.Children.Add(minusButton);

            var quantityBadge = new UIVButtonView();
            quantityBadge.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Center);
            quantityBadge.SetValue(UIVButtonView.ButtonVerticalOptionsProperty, LayoutOptions.Center);
            quantityBadge.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.QuantityBadge"));
            quantityBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            // The "0" custom format rounds Qty to a whole number: 2 shows "x2" and 2.6 shows "x3".
            quantityBadge.SetBinding(UIVButtonView.TextProperty, new Binding("Qty", stringFormat: "x{0:0}"));
            counterStack.Children.Add(quantityBadge);

            var plusButton = new UIVButtonView();
            plusButton.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Center);
            plusButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            plusButton.SetValue(UIVButtonView.ButtonVerticalOptionsProperty, LayoutOptions.Center);
            plusButton.SetBinding(UIVButtonView.CommandProperty, new Binding("AddToCartCommand"));
            plusButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.PlusMinusQuantityButton"));
            plusButton.SetValue(UIVButtonView.TextProperty, "+");
            counterStack.Children.Add(plusButton);

            quantityStack.Children.Add(counterStack);

            var simpleBadge = new UIVButtonView();
            simpleBadge.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Center);
            simpleBadge.SetValue(UIVButtonView.ButtonVerticalOptionsProperty, LayoutOptions.Center);
            simpleBadge.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.QuantityBadge"));
            // The simple badge depends only on ShowSimpleBadge, not on IsCounter or IsSelected,
            // and uses the same "x{0:0}" quantity text.
            simpleBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowSimpleBadge"));
            simpleBadge.SetBinding(UIVButtonView.TextProperty, new Binding("Qty", stringFormat: "x{0:0}"));
            quantityStack.Children.Add(simpleBadge);

            contentGrid.Children.Add(quantityStack);
            // contentGrid is added after nameText, so in the shared cell it is drawn above the
            // name.
            rootGrid.Children.Add(contentGrid);
            rowBorder.Content = rootGrid;
            return rowBorder;
        }

        /// <summary>
        /// The lookup follows the same search order as a XAML StaticResource: the nearest parents
        /// first, then root, then application resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (parentValues != null)
            {
                // The first match wins in parentValues order, so a key defined on an earlier entry
                // shadows the same key on later entries, on root and in the application.
                foreach (var parent in parentValues)
                {
                    // Entries that are not VisualElement are skipped, because only a VisualElement
                    // exposes a Resources dictionary here.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
            }

            if (root is VisualElement rootElement && rootElement.Resources.TryGetValue(key, out var rootValue))
                return rootValue;

            // If Application.Current is null, this application-level fallback is skipped and the
            // lookup goes straight to the exception.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;

            // The message includes the key, so a missing converter or icon can be identified
            // straight from the exception.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
