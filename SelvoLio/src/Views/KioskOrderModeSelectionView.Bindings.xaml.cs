/*
 * Supplies the page's data bindings as properties. Each property builds a fresh Binding whose path
 * is resolved against the page's BindingContext once the binding is applied to a target property.
 * The paths fall into three groups: appearance settings under KioskAppearanceConfig, feature flags
 * under KioskAppConfig, and commands and values read straight off the context, such as KioskHeight
 * and CurrentLanguage.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskOrderModeSelectionView : ContentPage
{
    /// <summary>
    /// If any link along a dotted path like this one is null, the target keeps its default value
    /// instead of throwing.
    /// </summary>
    BindingBase x_KioskBackgroundColor =>
        new Binding("KioskAppearanceConfig.General.Palette.Background");

    BindingBase x_ImageBackgroundColor =>
        new Binding("KioskAppearanceConfig.General.WallPaper.BackColor");

    BindingBase x_ImageStretchMode =>
        new Binding("KioskAppearanceConfig.General.WallPaper.StretchMode");

    BindingBase x_KioskBackImageSource =>
        new Binding("KioskAppearanceConfig.General.WallPaper.ActualSource");

    BindingBase x_KioskHeight =>
        new Binding("KioskHeight");

    BindingBase x_MainInnerGridVerticalOptions =>
        new Binding("MainInnerGridVerticalOptions");

    BindingBase x_OrderModeSelectionConfig_Title =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.Title");

    BindingBase x_OrderModeSelectionConfig_Title_Text =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.Title.Text");

    BindingBase x_OrderModeSelectionConfig_EatInButton =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.EatInButton");

    /// <summary>
    /// Button text sits one level deeper (Text.Text) than the title's or message's Text, so the
    /// string is read from a Text member inside the button's own Text member.
    /// </summary>
    BindingBase x_OrderModeSelectionConfig_EatInButton_Text =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.EatInButton.Text.Text");

    BindingBase x_OrderModeSelectionConfig_TakeAwayButton =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.TakeAwayButton");

    BindingBase x_OrderModeSelectionConfig_TakeAwayButton_Text =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.TakeAwayButton.Text.Text");

    BindingBase x_OrderModeSelectionConfig_Message =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.Message");

    BindingBase x_OrderModeSelectionConfig_Message_Text =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.Message.Text");

    BindingBase x_OrderModeSelectionConfig_BackButton =>
        new Binding("KioskAppearanceConfig.OrderModeSelection.BackButton");

    /// <summary>
    /// No converter is set, so targets receive these flag values unchanged.
    /// </summary>
    BindingBase x_KioskAppConfig_IsEatInActive =>
        new Binding("KioskAppConfig.IsEatInActive");

    BindingBase x_KioskAppConfig_IsTakeAwayActive =>
        new Binding("KioskAppConfig.IsTakeAwayActive");

    BindingBase x_GoToOrderCommand =>
        new Binding("GoToOrderCommand");

    /// <summary>
    /// Uses the same path as x_GoToOrderCommand, so both resolve to the one GoToOrderCommand on the
    /// context.
    /// </summary>
    BindingBase x_GoToOrderCommand2 =>
        new Binding("GoToOrderCommand");

    BindingBase x_GoBackwardCommand =>
        new Binding("GoBackwardCommand");

    BindingBase x_OpenLanguageMenuCommand =>
        new Binding("OpenLanguageMenuCommand");

    BindingBase x_ToggleAccessibilityModeCommand =>
        new Binding("ToggleAccessibilityModeCommand");

    /// <summary>
    /// Every read builds a new Binding, so repeated reads never return the same instance.
    /// </summary>
    BindingBase x_CurrentLanguage =>
        new Binding("CurrentLanguage");
}
