/*
 * Manages two sales type options kept in the business-entity configuration state: whether the
 * guest count is shown and the minute threshold for a long-open sales order. Initialization reads
 * that state once and fills the local fields, and rendering waits for that read to succeed. Every
 * edit goes through SaveAsync, which fetches the state again, applies one change through a
 * delegate, synchronizes and saves it, and then marks the change. The local fields change only
 * after a save succeeds. A refused or failed minutes edit bumps a counter that serves as the
 * numeric field's key, so the field is rebuilt and shows the stored value again.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.SalesTypes;

/// <summary>
/// Bandeau des options globales de SalesType (<see cref="SalesTypeOptions"/> - système de
/// configuration, scope "BusinessEntity") : la visibilité du nombre de couverts, et le seuil
/// de durée longue de SalesOrder.
/// Rendu uniquement une fois les options chargées.
/// </summary>
[Authorize]
public class SalesTypeOptionsSettings : ComponentBase
{
    /// <summary>
    /// Stays false if the first read fails, so the component renders nothing and only the error
    /// snackbar is shown.
    /// </summary>
    private bool _Loaded;
    /// <summary>
    /// Both defaults are overwritten before _Loaded becomes true, so the render never shows them.
    /// </summary>
    private bool _IsVisible = true;
    private int _LongOpenMinutes = 60;
    /// <summary>
    /// Used only as the numeric field's key; each increment forces that field to be rebuilt.
    /// </summary>
    private int _LongOpenResets;
    /// <summary>
    /// Disables both inputs while a save is running, so a second edit cannot start a concurrent
    /// save.
    /// </summary>
    private bool _IsWriting;

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private GuestCountVisibility Visibility { get; set; }

    [Inject]
    private BackOfficeChanges Changes { get; set; }

    [Inject]
    private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; }

    [Inject]
    private IStringLocalizer<AdministrationText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        var result = await SystemConfigurationStateApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.SalesTypeOptions.Code);
        // A null result and a failed result are treated the same: no state is available.
        var state = result != null && result.IsSuccess ? result.Data : null;
        if (state != null)
        {
            var manager = new SalesTypeOptionsConfigurationStateManager(state);
            var options = manager.SalesTypeOptions;
            _IsVisible = options.IsGuestCountVisible;
            _LongOpenMinutes = options.LongOpenSalesOrderMinutes;
            _Loaded = true;
        }
        else
        {
            // This line also runs when result itself is null, and then the message part is empty.
            Snackbar.Add($"{L["Error"]} : {result?.ErrorMessage}", Severity.Error);
        }
    }
    
    private async Task SetGuestCountAsync(bool value)
    {
        // Only the guest-count flag is changed on the fetched options; the other values are kept
        // as stored.
        var success = await SaveAsync(options => options.IsGuestCountVisible = value);
        if (success)
        {
            // The local value and the Visibility.Set call happen only after a successful save, so
            // a failure leaves both unchanged.
            _IsVisible = value;
            Visibility.Set(value);
        }
    }
    
    private async Task SetLongOpenMinutesAsync(int value)
    {
        // The value is checked before any call is made; a refused value only warns and bumps the
        // key, so nothing is saved.
        if (!SalesTypeOptions.IsValidLongOpenSalesOrderMinutes(value))
        {
            Snackbar.Add(L["LongOpenMinutesRefused", 1, 1440], Severity.Warning);
            // Example: stored value 60, the user enters a refused value, the counter goes from 0
            // to 1, and the rebuilt field shows 60 again.
            _LongOpenResets++;
            return;
        }
        var success = await SaveAsync(options => options.LongOpenSalesOrderMinutes = value);
        if (success)
        {
            _LongOpenMinutes = value;
        }
        else
        {
            // A failed save resets the field the same way a refused value does.
            _LongOpenResets++;
        }
    }
    
    /// <summary>
    /// Reads the stored state again on every save, so the change lands on the current server values
    /// rather than on those read at initialization; it returns true only after both the read and
    /// the save succeed.
    /// </summary>
    private async Task<bool> SaveAsync(Action<SalesTypeOptions> apply)
    {
        _IsWriting = true;
        try
        {
            var result = await SystemConfigurationStateApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.SalesTypeOptions.Code);
            var state = result != null && result.IsSuccess ? result.Data : null;
            if (state == null)
            {
                Snackbar.Add($"{L["Error"]} : {result?.ErrorMessage}", Severity.Error);
                return false;
            }
            
            var manager = new SalesTypeOptionsConfigurationStateManager(state);
            // The order is fixed: apply changes the options, Synchronize runs next, and only then
            // is SystemConfigurationState sent to the save.
            apply(manager.SalesTypeOptions);
            manager.Synchronize();
            
            var saveResult = await SystemConfigurationStateApiService.SaveSystemConfigurationStateApiAsync(manager.SystemConfigurationState);
            if (!saveResult.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {saveResult.ErrorMessage}", Severity.Error);
                return false;
            }
            
            // The change is marked only after a successful save; failures return earlier and mark
            // nothing.
            Changes.Mark(ETransferConfigDataFlag.SalesTypeOptions, null);
            return true;
        }
        finally
        {
            // Runs on every exit, including early returns and exceptions, so the inputs never stay
            // disabled.
            _IsWriting = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_Loaded)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "px-4 pt-2 so-settings");

            builder.OpenComponent<MudSwitch<bool>>(2);
            // Value comes only from the stored field and changes go through the setter, so the
            // switch shows the saved state, not just the user's click.
            builder.AddComponentParameter(3, "Value", _IsVisible);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, SetGuestCountAsync));
            builder.AddComponentParameter(5, "Disabled", _IsWriting);
            builder.AddComponentParameter(6, "Label", L["ShowGuestCount"].Value);
            builder.AddComponentParameter(7, "Color", Color.Primary);
            builder.CloseComponent();

            builder.OpenComponent<MudText>(8);
            builder.AddComponentParameter(9, "Typo", Typo.caption);
            builder.AddComponentParameter(10, "Color", Color.Secondary);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, L["ShowGuestCountHelp"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<MudNumericField<int>>(13);
            builder.AddComponentParameter(14, "Value", _LongOpenMinutes);
            builder.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<int>(this, SetLongOpenMinutesAsync));
            builder.AddComponentParameter(16, "Disabled", _IsWriting);
            builder.AddComponentParameter(17, "Label", L["LongOpenMinutes"].Value);
            builder.AddComponentParameter(18, "HelperText", L["LongOpenMinutesHelp"].Value);
            builder.AddComponentParameter(19, "Margin", Margin.Dense);
            builder.AddComponentParameter(20, "Variant", Variant.Outlined);
            builder.AddComponentParameter(21, "Class", "mt-3 so-minutes");
            // Changing this key makes Blazor throw away the field and create it again, which drops
            // any text the user typed.
            builder.SetKey(_LongOpenResets);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
