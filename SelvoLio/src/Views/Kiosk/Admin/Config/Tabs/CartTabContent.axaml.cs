/*
 * Builds the cart tab of the kiosk configuration dialog in code, one section each for the cart
 * border, title, price and quantity. Each method creates its controls, binds them by path to cart
 * settings or dialog commands, and returns them in a vertical stack. The methods share no state
 * and can be called in any order.
 */
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class CartTabContent
    : ScrollView
{
    /// <summary>
    /// Every binding in these sections is a path by name on KioskConfigDialogModel, so the
    /// inherited BindingContext must be that model, or the controls show nothing.
    /// </summary>
    private View CreateCartBorderSection()
    {
        var borderButton = new Button();
        borderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        // The command receives whatever object sits at this path when the button is pressed, so
        // the configuration dialog works on the cart's current border settings.
        borderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.Border", BindingMode.TwoWay);

        var borderPreview = new ContentView();
        // Rebinding the preview's context to the border settings makes any bindings inside it
        // resolve against that object instead of the dialog model.
        borderPreview.SetBinding(BindableObject.BindingContextProperty, "KioskAppearanceConfig.Cart.Border", BindingMode.TwoWay);

        var capacityPicker = new Picker();
        // The chosen item is written back to the border's Capacity, and a change there updates the
        // picker.
        capacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.Cart.Border.Capacity", BindingMode.TwoWay);

        return new VerticalStackLayout
        {
            Children = { borderButton, borderPreview, capacityPicker }
        };
    }

    private View CreateCartTitleSection()
    {
        var titleButton = new Button();
        titleButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

        var titleColorEntry = new Entry();
        titleColorEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Title.ForeColor", BindingMode.TwoWay);

        // The order of binding calls does not matter, because each path resolves once a binding
        // context is present.
        titleButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.Title", BindingMode.TwoWay);

        var titleNameEntry = new Entry();
        titleNameEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Title.ConfigName", BindingMode.TwoWay);

        var titleTextEntry = new Entry();
        titleTextEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Title.Text", BindingMode.TwoWay);

        var titleEditTap = new TapGestureRecognizer();
        // Tapping the text entry runs the same command as the title button.
        titleEditTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        titleTextEntry.GestureRecognizers.Add(titleEditTap);

        // Children stack top to bottom in the order listed, with the button first.
        return new VerticalStackLayout
        {
            Children = { titleButton, titleColorEntry, titleNameEntry, titleTextEntry }
        };
    }

    private View CreateCartPriceSection()
    {
        var priceButton = new Button();
        priceButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

        var priceColorEntry = new Entry();
        priceColorEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Price.ForeColor", BindingMode.TwoWay);

        priceButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.Price", BindingMode.TwoWay);

        var priceNameEntry = new Entry();
        priceNameEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Price.ConfigName", BindingMode.TwoWay);

        var priceTextEntry = new Entry();
        priceTextEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Price.Text", BindingMode.TwoWay);

        return new VerticalStackLayout
        {
            Children = { priceButton, priceColorEntry, priceNameEntry, priceTextEntry }
        };
    }

    /// <summary>
    /// This section has only the command button and a colour entry, with no name or text fields.
    /// </summary>
    private View CreateCartQtySection()
    {
        var qtyButton = new Button();
        qtyButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

        var qtyColorEntry = new Entry();
        qtyColorEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.Qty.ForeColor", BindingMode.TwoWay);

        return new VerticalStackLayout
        {
            Children = { qtyButton, qtyColorEntry }
        };
    }
}
