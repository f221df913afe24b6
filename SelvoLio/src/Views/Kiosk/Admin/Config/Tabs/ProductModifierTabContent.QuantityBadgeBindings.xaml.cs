/*
 * Defines the data bindings for the plus-minus quantity button, quantity badge and step indicator
 * settings of the product modifier tab. Each static getter builds a new Binding on every read, so
 * no two controls share a binding instance. Value bindings are TwoWay and walk the path from
 * KioskAppearanceConfig down through ProductModifier. Command bindings use the default mode and a
 * single-segment path naming a command on KioskConfigDialogModel, so they resolve against the root
 * of the binding context.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// Button capacity
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_PlusMinusQuantityButton_Capacity =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.PlusMinusQuantityButton) + ".Capacity", BindingMode.TwoWay);

    /// <summary>
    /// The path is only the command's member name, so the binding context itself must expose
    /// OpenUIImageConfigurationCommand rather than a nested config object.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_PlusMinusQuantityButton_Image_OpenUIImageConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));

    /// <summary>
    /// Button's icon.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_PlusMinusQuantityButton_Image =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.PlusMinusQuantityButton) + ".Image", BindingMode.TwoWay);

    /// <summary>
    /// The path resolves to the same command property as the quantity badge's text command binding;
    /// only the getter name differs.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_PlusMinusQuantityButton_Text_OpenUITextConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

    /// <summary>
    /// Button's text configuration.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_PlusMinusQuantityButton_Text =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.PlusMinusQuantityButton) + ".Text", BindingMode.TwoWay);

    /// <summary>
    /// Config name
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_ConfigName =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge) + ".ConfigName", BindingMode.TwoWay);

    /// <summary>
    /// The path is the bare member name of OpenUIBorderConfigurationCommand, with no config prefix.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Border_OpenUIBorderConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));

    /// <summary>
    /// nameof only keeps the QuantityBadge segment in step with renames; the prefix and the Border
    /// suffix are literals that must match the view model by hand. Traced, the path is
    /// "KioskAppearanceConfig.ProductModifier.QuantityBadge.Border".
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Border =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge) + ".Border", BindingMode.TwoWay);

    /// <summary>
    /// The path stops at QuantityBadge, so this binds the whole badge config object rather than one
    /// of its settings.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge), BindingMode.TwoWay);

    /// <summary>
    /// Button capacity
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Capacity =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge) + ".Capacity", BindingMode.TwoWay);

    /// <summary>
    /// Same path as the plus-minus button's image command binding, so both resolve to one command
    /// property on the context.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Image_OpenUIImageConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));

    /// <summary>
    /// Button's icon.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Image =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge) + ".Image", BindingMode.TwoWay);

    /// <summary>
    /// Resolves to the OpenUITextConfigurationCommand member at the root of the binding context.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Text_OpenUITextConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));

    /// <summary>
    /// Button's text configuration.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_QuantityBadge_Text =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.QuantityBadge) + ".Text", BindingMode.TwoWay);

    /// <summary>
    /// Config name
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_StepIndicator_ConfigName =>
        new Binding("KioskAppearanceConfig.ProductModifier." + nameof(KioskProductModifierConfig.StepIndicator) + ".ConfigName", BindingMode.TwoWay);

    /// <summary>
    /// Uses the same border command path as the quantity badge's border command binding.
    /// </summary>
    private static BindingBase KioskAppearanceConfig_ProductModifier_StepIndicator_Border_OpenUIBorderConfigurationAsyncCommand =>
        new Binding(nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
}
