/*
 * Builds, in code, a vertical column of editors for the checkout upsell screen's decline button
 * and product item button. Each button passes one nested appearance object as its command
 * parameter to a dialog-opening command on the dialog model. The entry and picker edit fields on
 * the product item button in place. The preview gets the product item button itself as its data
 * context.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.ViewModels;
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;
public partial class CheckoutUpSellAppearanceTabContent : ScrollView
{
    /// <summary>
    /// Builds the upsell button controls in code. All bindings are paths by name on
    /// KioskConfigDialogModel, so they resolve only when the inherited BindingContext is that
    /// model; any other context leaves every control unbound.
    /// </summary>
    private View BuildUpSellButtonsSection()
    {
        // Both decline buttons share their commands with the product item buttons below. Only the
        // parameter path differs, so each command gets the nested Image or Text object rather than
        // the model.
        var declineImageButton = new Button();
        declineImageButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        declineImageButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Image");

        var declineTextButton = new Button();
        declineTextButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        declineTextButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.CheckoutUpSell.DeclineButton.Text");

        // Entry.Text binds two-way by default, so typing writes straight into ConfigName.
        var productItemNameEntry = new Entry();
        productItemNameEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.ConfigName");

        // Enum.GetValues yields boxed UIButtonCapacity values. A bound Capacity shows as selected
        // because boxed enums compare equal by type and value.
        var productItemCapacityPicker = new Picker
        {
            ItemsSource = Enum.GetValues(typeof(UIButtonCapacity))
        };
        productItemCapacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Capacity");

        var productItemBorderButton = new Button();
        productItemBorderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        productItemBorderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Border");

        // Rebinding BindingContext makes any content placed in this view resolve paths against
        // ProductItemButton, not the dialog model. No content is set here.
        var productItemPreview = new ContentView();
        productItemPreview.SetBinding(BindableObject.BindingContextProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton");

        var productItemImageButton = new Button();
        productItemImageButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        productItemImageButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Image");

        var productItemTextButton = new Button();
        productItemTextButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        productItemTextButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.CheckoutUpSell.ProductItemButton.Text");

        // The order of Children is the top-to-bottom order on screen.
        return new VerticalStackLayout
        {
            Children =
            {
                declineImageButton,
                declineTextButton,
                productItemNameEntry,
                productItemCapacityPicker,
                productItemBorderButton,
                productItemPreview,
                productItemImageButton,
                productItemTextButton
            }
        };
    }
}
