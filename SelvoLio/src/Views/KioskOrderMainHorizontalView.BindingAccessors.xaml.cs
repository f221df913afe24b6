/*
 * Supplies the order screen's bindings with values read from the view model's kiosk appearance
 * configuration and order state. Each accessor falls back to a fixed default when the view model,
 * a link in the config chain, or the value itself is missing. Style getters return the configured
 * object or a fresh empty config. Command getters return the view model's command, or for most a
 * no-op replacement. A few properties write back into the view model.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Controls;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Caching.Memory;

namespace SelvoLio.Views;

public partial class KioskOrderMainHorizontalView : ContentPage
{
    #region Binding

    #region Bottom

    /// <summary>
    /// The "20" and "10" defaults apply only when the chain yields no string, for example when
    /// Order or BottomPanel is null.
    /// </summary>
    string AdjBottomPanelMargin() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.Margin is string margin ? margin : "20";
    string AdjBottomPanelBackgroundColor() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.BackColor is string color ? color : "Transparent";
    /// <summary>
    /// Reads HeightOrDefault and uses 220 only when that chain is null.
    /// </summary>
    double AdjBottomPanelHeaderHeight() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.HeightOrDefault is double height ? height : 220;
    string AdjBottomPanelBorderColor() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.BorderColor is string color ? color : Colors.White.ToArgbHex();
    int AdjBottomPanelBorderWidth() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.BorderWidth is int width ? width : 1;
    string AdjBottomPanelCornerRadius() => viewModel?.KioskAppearanceConfig?.Order?.BottomPanel?.CornerRadius is string radius ? radius : "10";


    string AdjQtyLabelText() => viewModel?.KioskAppearanceConfig?.Order?.QtyLabel?.Text is string text ? text : "数量";
    /// <summary>
    /// Badge and label style both come from QtyLabel. The new() fallback is a fresh instance on
    /// every call, so changes made to it are not kept.
    /// </summary>
    UITextConfig AdjQtyBadgeStyle() => viewModel?.KioskAppearanceConfig?.Order?.QtyLabel is UITextConfig text ? text : new();

    int AdjTotalQuantity() => viewModel?.TotalQuantity ?? 0;
    object? AdjTotalQuantityViewModel() => viewModel;
    UITextConfig AdjQtyLabelStyle() => viewModel?.KioskAppearanceConfig?.Order?.QtyLabel is UITextConfig text ? text : new();

    string AdjTotalLabelText() => viewModel?.KioskAppearanceConfig?.Order?.TotalLabel?.Text is string text ? text : "合計";
    UITextConfig AdjTotalLabelStyle() => viewModel?.KioskAppearanceConfig?.Order?.TotalLabel is UITextConfig text ? text : new();
    /// <summary>
    /// The setter writes the total into the sales order. If any link in the chain is null, the
    /// null-conditional assignment does nothing, and the getter reports 0.
    /// </summary>
    decimal AdjTotalPrice { get => viewModel?.KioskContext?.OpSalesOrder?.SalesOrder?.TotalDue ?? 0m; set => viewModel?.KioskContext?.OpSalesOrder?.SalesOrder?.TotalDue = value; }
    UITextConfig AdjTotalPriceConfig() => viewModel?.KioskAppearanceConfig?.Order?.TotalLabel is UITextConfig text ? text : new();
    UIButtonConfig AdjShowCartButton() => viewModel?.KioskAppearanceConfig?.Order?.ShowCartButton is UIButtonConfig button ? button : new();
    /// <summary>
    /// The fallback's body completes immediately, so a bound button never holds a null command.
    /// </summary>
    IAsyncRelayCommand AdjShowCartCommand() => viewModel?.ShowCartCommand is IAsyncRelayCommand showCartCommand ? showCartCommand : new AsyncRelayCommand(async () => { });
    string? AdjShowCartButtonText() => viewModel?.KioskAppearanceConfig?.Order?.ShowCartButton?.Text?.Text is string text ? text : null;
    UIButtonConfig AdjGiveUpButton() => viewModel?.KioskAppearanceConfig?.Order?.GiveUpButton is UIButtonConfig button ? button : new();
    IAsyncRelayCommand AdjGiveUpCommand() => viewModel?.CancelOrderCommand is IAsyncRelayCommand giveUpCommand ? giveUpCommand : new AsyncRelayCommand(async () => { });
    string? AdjGiveUpButtonText() => viewModel?.KioskAppearanceConfig?.Order?.GiveUpButton?.Text?.Text is string text ? text : null;

    IRelayCommand ToggleAccessibilityModeCommand() => viewModel?.ToggleAccessibilityModeCommand is IRelayCommand toggleAccessibilityModeCommand ? toggleAccessibilityModeCommand : new RelayCommand(() => { });

    #endregion

    #region Busy

    /// <summary>
    /// When viewModel is null, the getter returns false and the setter is skipped. AdjIsBusy2 and
    /// AdjIsBusy3 return the same flag read-only.
    /// </summary>
    bool AdjIsBusy { get => viewModel?.IsBusy is bool isBusy ? isBusy : false; set => viewModel?.IsBusy = value; }
    string AdjBusyMessage { get => viewModel?.BusyMessage is string msg ? msg : string.Empty; set => viewModel?.BusyMessage = value; }
    bool AdjIsBusy2() => viewModel?.IsBusy is bool isBusy ? isBusy : false;
    bool AdjIsBusy3() => viewModel?.IsBusy is bool isBusy ? isBusy : false;

    #endregion

    #region Back and Config

    /// <summary>
    /// The back button shows only while the view model is in config mode.
    /// </summary>
    bool AdjBackButtonIsVisible() => viewModel?.IsConfigMode is bool isConfigMode ? isConfigMode : false;
    /// <summary>
    /// Unlike the cart and give-up commands, these return null with no fallback when viewModel is
    /// null.
    /// </summary>
    IAsyncRelayCommand? AdjGoBackwardCommand() => viewModel?.GoBackwardCommand;
    object? AdjGoBackwardCommandViewModel() => viewModel;

    IRelayCommand AdjToggleDisplayViewModelNameCommand() => viewModel?.DisplayViewModelNameCommand is IRelayCommand displayViewModelNameCommand ? displayViewModelNameCommand : new RelayCommand(() => { });
    object? AdjToggleDisplayViewModelNameCommandViewModel() => viewModel;

    IAsyncRelayCommand? AdjResetConfigCommand() => viewModel?.ResetConfigCommand;
    bool AdjIsDevMode() => viewModel?.IsDevMode is bool isDevMode ? isDevMode : false;
    IAsyncRelayCommand? AdjForceRefreshCommand() => viewModel?.ForceRefreshCommand;
    IAsyncRelayCommand? AdjOpenConfigCommand() => viewModel?.OpenConfigCommand;

#endregion

#endregion
}
