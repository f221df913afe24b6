using SelvoLio.ViewModels;                          // KioskConfigDialogModel

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderTabContent : ScrollView
{
    // ========================================
    // CÂBLAGE DES LIAISONS
    // ========================================

    // --- ShowCartButton ---

    private static BindingBase SourceButtonEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.ShowCartButton, BindingMode.TwoWay);

    // Groupe bouton : Image
    private static BindingBase CommandButtonImageEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.OpenUIImageConfigurationCommand);

    /// <summary>
    /// Each "=&gt;" property builds a new binding on every read, so every element that uses it gets
    /// its own binding instance. TwoWay lets edits made through the image editor write back into
    /// the cart button's image setting.
    /// </summary>
    private static BindingBase SourceButtonImageEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.ShowCartButton.Image, BindingMode.TwoWay);

    // Groupe bouton : Text
    private static BindingBase CommandButtonTextEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.OpenUITextConfigurationCommand);

    /// <summary>
    /// The text editor writes back into the cart button's text settings through this TwoWay
    /// binding, alongside the shared OpenUITextConfigurationCommand.
    /// </summary>
    private static BindingBase SourceButtonTextEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.ShowCartButton.Text, BindingMode.TwoWay);

    private static BindingBase SourceButtonTextText => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton.ConfigName, BindingMode.TwoWay);

    // Groupe bouton : Capacity
    private static BindingBase SourceButtonCapacityEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.ShowCartButton.Capacity, BindingMode.TwoWay);

    // --- GiveUpButton ---

    private static BindingBase SourceGiveUpButtonEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton, BindingMode.TwoWay);

    // Groupe bouton : Image
    private static BindingBase CommandGiveUpButtonImageEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.OpenUIImageConfigurationCommand);

    /// <summary>
    /// The cart and give-up groups bind the same OpenUIImageConfigurationCommand, so only this
    /// source binding ties the image editor to the give-up button.
    /// </summary>
    private static BindingBase SourceGiveUpButtonImageEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton.Image, BindingMode.TwoWay);

    // Groupe bouton : Text
    private static BindingBase CommandGiveUpButtonTextEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.OpenUITextConfigurationCommand);

    /// <summary>
    /// The give-up text group reuses the cart's text command, and this binding targets
    /// GiveUpButton.Text so edits land on the give-up button.
    /// </summary>
    private static BindingBase SourceGiveUpButtonTextEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton.Text, BindingMode.TwoWay);

    // Groupe bouton : Border
    private static BindingBase CommandGiveUpButtonBorderEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.OpenUIBorderConfigurationCommand);

    /// <summary>
    /// Only the give-up button has a border group, using OpenUIBorderConfigurationCommand, and
    /// edits write back through this TwoWay binding.
    /// </summary>
    private static BindingBase SourceGiveUpButtonBorderEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton.Border, BindingMode.TwoWay);

    // Groupe bouton : Capacity
    private static BindingBase SourceGiveUpButtonCapacityEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.GiveUpButton.Capacity, BindingMode.TwoWay);

    // --- Texte ---

    // UnavailableProductText
    private static BindingBase SourceUnavailableProductTextEdit => BindingBase
        .Create(static (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.Order.UnavailableProductText.ConfigName, BindingMode.TwoWay);
}
