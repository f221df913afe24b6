/*
 * Builds the bindings that connect the order tab's configuration controls to the order section of
 * the kiosk appearance settings. Each property is expression-bodied, so every read creates a new
 * Binding and no two controls share an instance. Each button group pairs a command binding, named
 * with nameof so it follows renames of KioskConfigDialogModel commands, with a TwoWay binding
 * whose string path must be kept in step with the model by hand.
 */
using SelvoLio.ViewModels;                          // KioskConfigDialogModel

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderTabContent : ScrollView
{
    // ========================================
    // CÂBLAGE DES LIAISONS
    // ========================================

    // --- ShowCartButton ---

    private static BindingBase SourceButtonEdit => new Binding("KioskAppearanceConfig.Order.ShowCartButton", BindingMode.TwoWay);

    // Groupe bouton : Image
    private static BindingBase CommandButtonImageEdit => new Binding(nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));

    /// <summary>
    /// Paired with CommandButtonImageEdit; because the binding is TwoWay, edits made through the
    /// control are written back to the cart button's Image property.
    /// </summary>
    private static BindingBase SourceButtonImageEdit => new Binding("KioskAppearanceConfig.Order.ShowCartButton.Image", BindingMode.TwoWay);

    // Groupe bouton : Text
    private static BindingBase CommandButtonTextEdit => new Binding(nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

    /// <summary>
    /// Targets the cart button's Text sub-object, the value edited alongside the text configuration
    /// command bound just above.
    /// </summary>
    private static BindingBase SourceButtonTextEdit => new Binding("KioskAppearanceConfig.Order.ShowCartButton.Text", BindingMode.TwoWay);

    private static BindingBase SourceButtonTextText => new Binding("KioskAppearanceConfig.Order.GiveUpButton.ConfigName", BindingMode.TwoWay);

    // Groupe bouton : Capacity
    private static BindingBase SourceButtonCapacityEdit => new Binding("KioskAppearanceConfig.Order.ShowCartButton.Capacity", BindingMode.TwoWay);

    // --- GiveUpButton ---

    private static BindingBase SourceGiveUpButtonEdit => new Binding("KioskAppearanceConfig.Order.GiveUpButton", BindingMode.TwoWay);

    // Groupe bouton : Image
    private static BindingBase CommandGiveUpButtonImageEdit => new Binding(nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));

    /// <summary>
    /// Same path shape as the cart button's image binding, but rooted at GiveUpButton, so the two
    /// buttons' images are edited independently.
    /// </summary>
    private static BindingBase SourceGiveUpButtonImageEdit => new Binding("KioskAppearanceConfig.Order.GiveUpButton.Image", BindingMode.TwoWay);

    // Groupe bouton : Text
    private static BindingBase CommandGiveUpButtonTextEdit => new Binding(nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

    /// <summary>
    /// The give-up button's Text sub-object, edited alongside CommandGiveUpButtonTextEdit.
    /// </summary>
    private static BindingBase SourceGiveUpButtonTextEdit => new Binding("KioskAppearanceConfig.Order.GiveUpButton.Text", BindingMode.TwoWay);

    // Groupe bouton : Border
    private static BindingBase CommandGiveUpButtonBorderEdit => new Binding(nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));

    /// <summary>
    /// The Border group appears only for GiveUpButton; ShowCartButton has no border binding pair
    /// here.
    /// </summary>
    private static BindingBase SourceGiveUpButtonBorderEdit => new Binding("KioskAppearanceConfig.Order.GiveUpButton.Border", BindingMode.TwoWay);

    // Groupe bouton : Capacity
    private static BindingBase SourceGiveUpButtonCapacityEdit => new Binding("KioskAppearanceConfig.Order.GiveUpButton.Capacity", BindingMode.TwoWay);

    // --- Texte ---

    // UnavailableProductText
    private static BindingBase SourceUnavailableProductTextEdit => new Binding("KioskAppearanceConfig.Order.UnavailableProductText.ConfigName", BindingMode.TwoWay);
}
