/*
 * Builds, in code, the data template that draws each cart line in the kiosk cart overlay: a
 * bordered card with a name header, optional adjective and modifier text, a price and a quantity
 * stepper. Nearly every visual setting is bound to a path under KioskAppearanceConfig on the
 * item's binding context. Colours, corner radii and font attributes pass through converters that
 * CreateCartItemTemplate looks up with FindResource, first in this view's resources and then in
 * the application's. The edit, delete, minus and plus controls bind to commands on that same item
 * and pass the item itself as the parameter, so the cart work is done by the item's commands and
 * not by this view.
 */
using SalesOrderDetail = Brimera.Objects.SalesOrderDetail;
using Brimera.Objects.UIConfig;
using SelvoLio;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class KioskCartOverlayView : ContentView
{
    public static GenericEventHandler<SalesOrderDetail> OnPlusCommandEvent;
    public static GenericEventHandler<SalesOrderDetail> OnMinusCommandEvent;
    public static GenericEventHandler<SalesOrderDetail> OnDeleteCommandEvent;
    public static GenericEventHandler<SalesOrderDetail> OnEditCommandEvent;

    /// <summary>
    /// Looks a key up in this view's own Resources first, so a view-level entry shadows an
    /// application-wide one with the same key.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // Returns null when neither dictionary has the key, and callers cast with "as", so a
        // missing converter or style yields null rather than an exception.
        return null;
    }

    /// <summary>
    /// The factory lambda runs each time the template creates a view for an item, so every cart
    /// line gets its own controls and bindings.
    /// </summary>
    private DataTemplate CreateCartItemTemplate()
    {
        return new DataTemplate(() =>
        {
            // The lookups sit inside the lambda, so they resolve when each item view is created,
            // not when the template is built. If a key is missing, the bindings that use that
            // converter are created with none.
            var colorConverter = FindResource("StringToColorConverter") as IValueConverter;
            var cornerRadiusConverter = FindResource("StringToCornerRadiusConverter") as IValueConverter;
            var textDecorationsConverter = FindResource("TextDecorationsConverter") as IValueConverter;

            // Item card
            var itemBorder = new Border
            {
                Padding = new Thickness(12, 10)
            };
            // The config stores colours and corner radii in a form that needs the converters,
            // while the ...OrDefault values are bound directly with no converter.
            itemBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.ProductItemButton.Border.BackColor", converter: colorConverter));
            itemBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.Cart.ProductItemButton.Border.BorderColor", converter: colorConverter));
            itemBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.Cart.ProductItemButton.Border.BorderWidthOrDefault"));
            var itemShape = new RoundRectangle();
            itemShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.Cart.ProductItemButton.Border.CornerRadius", converter: cornerRadiusConverter));
            itemBorder.StrokeShape = itemShape;

            // All five rows are Auto, so each row is as tall as its content. Because RowSpacing is
            // 0, a hidden adjectives or modifiers row leaves no gap between the rows around it.
            var itemGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                },
                RowSpacing = 0
            };

            // Header: name, edit and delete
            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto)
                },
                ColumnSpacing = 4
            };
            // Row 0 is also the default, so this only makes the row order explicit.
            Grid.SetRow(headerGrid, 0);

            var nameText = new UITextView
            {
                VerticalOptions = LayoutOptions.Center
            };
            // The name takes the star column, so the two Auto columns for edit and delete keep
            // their size and the name gets whatever width is left.
            Grid.SetColumn(nameText, 0);
            nameText.SetBinding(UITextView.TextProperty, new Binding("TranslatedName"));
            nameText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.Cart.ProductItemButton.Text"));
            headerGrid.Children.Add(nameText);

            var editIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE3C9",
                Size = 32d
            };
            // The edit icon takes its colour from the general palette's primary colour, not from
            // the cart section of the config.
            editIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.General.Palette.Primary", converter: colorConverter));

            var editButton = new ImageButton
            {
                Padding = new Thickness(6),
                BackgroundColor = Colors.Transparent,
                HeightRequest = 40d,
                Style = FindResource("TransparentImageButton") as Style,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40d,
                Source = editIcon
            };
            Grid.SetColumn(editButton, 1);
            // The "." binding passes the whole binding context of the cart line as the parameter,
            // not just its SalesOrderDetail.
            editButton.SetBinding(ImageButton.CommandProperty, new Binding("EditCommand"));
            editButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            // The button is shown only when HasModifiers is true, so a line without modifiers
            // offers no edit action here.
            editButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasModifiers"));
            headerGrid.Children.Add(editButton);

            // Delete is a Border with a tap gesture, not a button, so the tap target is the whole
            // border. Its width and height come from the DeleteButton config, and End alignment
            // keeps it against the right edge of its column.
            var deleteBorder = new Border
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(deleteBorder, 2);
            deleteBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.BackColor", converter: colorConverter));
            deleteBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.HeightOrDefault"));
            deleteBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.BorderColor", converter: colorConverter));
            deleteBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.BorderWidthOrDefault"));
            deleteBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.WidthOrDefault"));
            var deleteShape = new RoundRectangle();
            deleteShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Border.CornerRadius", converter: cornerRadiusConverter));
            deleteBorder.StrokeShape = deleteShape;

            // The tap recognizer binds its command and parameter the same way as the edit button,
            // so DeleteCommand also receives the cart line's binding context.
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DeleteCommand"));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteBorder.GestureRecognizers.Add(deleteTap);

            var deleteIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE872",
                Size = 36d
            };
            deleteIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.Cart.DeleteButton.Text.ForeColor", converter: colorConverter));

            // The glyph source is 36 in size, but the Image is fixed at 24 by 24, so the icon is
            // drawn inside that box whatever the font size.
            deleteBorder.Content = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 24d,
                WidthRequest = 24d,
                Source = deleteIcon
            };
            headerGrid.Children.Add(deleteBorder);

            itemGrid.Children.Add(headerGrid);

            // Adjectives
            var adjectivesLabel = new Label
            {
                Margin = new Thickness(0, 2, 0, 2)
            };
            // The adjectives label is shown only when HasAdjectives is true. Its text, font size,
            // font attributes and colours come from the Detail section of the config.
            Grid.SetRow(adjectivesLabel, 1);
            adjectivesLabel.SetBinding(Label.FontAttributesProperty, new Binding("KioskAppearanceConfig.Cart.Detail.TextDecorations", converter: textDecorationsConverter));
            adjectivesLabel.SetBinding(Label.TextProperty, new Binding("AdjectiveComments"));
            adjectivesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAdjectives"));
            adjectivesLabel.SetBinding(Label.FontSizeProperty, new Binding("KioskAppearanceConfig.Cart.Detail.FontSizeOrDefault"));
            adjectivesLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Detail.BackColor", converter: colorConverter));
            adjectivesLabel.SetBinding(Label.TextColorProperty, new Binding("KioskAppearanceConfig.Cart.Detail.ForeColor", converter: colorConverter));
            itemGrid.Children.Add(adjectivesLabel);

            // Modifiers
            var modifiersLabel = new Label
            {
                Margin = new Thickness(0, 4, 0, 4)
            };
            // The modifiers label is tied to the same HasModifiers flag as the edit button, so the
            // modifiers summary and the edit action appear and disappear together.
            Grid.SetRow(modifiersLabel, 2);
            modifiersLabel.SetBinding(Label.FontAttributesProperty, new Binding("KioskAppearanceConfig.Cart.Detail.TextDecorations", converter: textDecorationsConverter));
            modifiersLabel.SetBinding(Label.TextProperty, new Binding("ModifiersSummary"));
            modifiersLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasModifiers"));
            modifiersLabel.SetBinding(Label.FontSizeProperty, new Binding("KioskAppearanceConfig.Cart.Detail.FontSizeOrDefault"));
            modifiersLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Detail.BackColor", converter: colorConverter));
            modifiersLabel.SetBinding(Label.TextColorProperty, new Binding("KioskAppearanceConfig.Cart.Detail.ForeColor", converter: colorConverter));
            itemGrid.Children.Add(modifiersLabel);

            // Price
            var priceLabel = new Label
            {
                Margin = new Thickness(0, 2, 0, 2),
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(priceLabel, 3);
            // The "{0:C}" format renders the total as currency in the current culture; for
            // example, 12.5 shows as "$12.50" under en-US.
            priceLabel.SetBinding(Label.TextProperty, new Binding("SalesOrderDetail.OverallTotalDue", stringFormat: "{0:C}"));
            priceLabel.SetBinding(Label.FontSizeProperty, new Binding("KioskAppearanceConfig.Cart.Price.FontSizeOrDefault"));
            priceLabel.SetBinding(Label.FontAttributesProperty, new Binding("KioskAppearanceConfig.Cart.Price.TextDecorations", converter: textDecorationsConverter));
            priceLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Price.BackColor", converter: colorConverter));
            priceLabel.SetBinding(Label.TextColorProperty, new Binding("KioskAppearanceConfig.Cart.Price.ForeColor", converter: colorConverter));
            itemGrid.Children.Add(priceLabel);

            // Quantity
            var quantityGrid = new Grid
            {
                Margin = new Thickness(0, 8, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                },
                ColumnSpacing = 15,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(quantityGrid, 4);

            // No column is set, so the minus button stays in column 0, to the left of the
            // quantity.
            var minusButton = new UIVButtonView
            {
                ButtonHorizontalOptions = LayoutOptions.Center,
                ButtonVerticalOptions = LayoutOptions.Center,
                Text = "-"
            };
            // The minus and plus buttons share the PlusMinusQuantityButton config and differ only
            // in their text and command. Each receives the cart line's binding context as its
            // parameter.
            minusButton.SetBinding(UIVButtonView.CommandProperty, new Binding("MinusCommand"));
            minusButton.SetBinding(UIVButtonView.CommandParameterProperty, new Binding("."));
            minusButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.Cart.PlusMinusQuantityButton"));
            quantityGrid.Children.Add(minusButton);

            var quantityText = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(quantityText, 1);
            // Qty is bound with no string format, so it shows in the type's default text form.
            quantityText.SetBinding(UITextView.TextProperty, new Binding("SalesOrderDetail.Qty"));
            quantityText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.Cart.Qty"));
            quantityGrid.Children.Add(quantityText);

            var plusButton = new UIVButtonView
            {
                ButtonHorizontalOptions = LayoutOptions.Center,
                ButtonVerticalOptions = LayoutOptions.Center,
                Text = "+"
            };
            Grid.SetColumn(plusButton, 2);
            plusButton.SetBinding(UIVButtonView.CommandProperty, new Binding("PlusCommand"));
            plusButton.SetBinding(UIVButtonView.CommandParameterProperty, new Binding("."));
            plusButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.Cart.PlusMinusQuantityButton"));
            quantityGrid.Children.Add(plusButton);

            itemGrid.Children.Add(quantityGrid);

            // The card Border is the root view the template returns for every cart line.
            itemBorder.Content = itemGrid;
            return itemBorder;
        });
    }
}
