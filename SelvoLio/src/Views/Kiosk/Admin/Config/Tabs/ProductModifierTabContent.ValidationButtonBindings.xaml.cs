/*
 * Builds the MAUI bindings used by the product modifier tab for its previous selections label,
 * validation button and plus/minus quantity button. Element paths are dotted property paths under
 * ProductModifierPath, while the configuration command paths are bound directly on the binding
 * context. Each factory call returns a fresh Binding.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// A suffix such as ".Text" on ValidationButtonPath resolves to ProductModifierPath, then
    /// ValidationButton, then Text, on the current binding context.
    /// </summary>
    private const string PreviousSelectionsLabelPath = ProductModifierPath + ".PreviousSelectionsLabel";
    private const string ValidationButtonPath = ProductModifierPath + ".ValidationButton";
    private const string PlusMinusQuantityButtonPath = ProductModifierPath + ".PlusMinusQuantityButton";

    /// <summary>
    /// These paths carry no element prefix, so one command of each kind serves every element on
    /// this tab.
    /// </summary>
    private const string OpenBorderConfigurationCommandPath = "OpenUIBorderConfigurationCommand";
    private const string OpenImageConfigurationCommandPath = "OpenUIImageConfigurationCommand";
    private const string OpenTextConfigurationCommandPath = "OpenUITextConfigurationCommand";

    // Previous selections label
    private static Binding PreviousSelectionsLabelNameBinding() => new(PreviousSelectionsLabelPath + ".ConfigName");

    private static Binding PreviousSelectionsLabelTextBinding() => new(PreviousSelectionsLabelPath + ".Text");

    // Validation button
    private static Binding ValidationButtonNameBinding() => new(ValidationButtonPath + ".ConfigName");

    private static Binding ValidationButtonBorderCommandBinding() => new(OpenBorderConfigurationCommandPath);

    private static Binding ValidationButtonBorderBinding() => new(ValidationButtonPath + ".Border");

    /// <summary>
    /// Binds the whole button object rather than one property of it.
    /// </summary>
    private static Binding ValidationButtonBinding() => new(ValidationButtonPath);

    private static Binding ValidationButtonCapacityBinding() => new(ValidationButtonPath + ".Capacity");

    private static Binding ValidationButtonImageCommandBinding() => new(OpenImageConfigurationCommandPath);

    private static Binding ValidationButtonImageBinding() => new(ValidationButtonPath + ".Image");

    private static Binding ValidationButtonTextCommandBinding() => new(OpenTextConfigurationCommandPath);

    private static Binding ValidationButtonTextBinding() => new(ValidationButtonPath + ".Text");

    // Plus/minus quantity button
    private static Binding PlusMinusQuantityButtonNameBinding() => new(PlusMinusQuantityButtonPath + ".ConfigName");

    /// <summary>
    /// Reuses the border command path already bound for the validation button.
    /// </summary>
    private static Binding PlusMinusQuantityButtonBorderCommandBinding() => new(OpenBorderConfigurationCommandPath);

    private static Binding PlusMinusQuantityButtonBorderBinding() => new(PlusMinusQuantityButtonPath + ".Border");

    private static Binding PlusMinusQuantityButtonBinding() => new(PlusMinusQuantityButtonPath);
}
