using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Settings page listing the payment types of the establishment.
/// <para>
/// The list comes from the configuration already loaded by <c>ConfigList</c>;
/// internal bookkeeping codes are left out. A card opens the edit dialog, and
/// the "new" action opens the selection dialog over the listed payment types.
/// </para>
/// </summary>
[Authorize]
[Route("/settings/payment-types")]
public class PaymentTypeList : ComponentBase
{
    #region Properties

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private PaymentTypeApiService PaymentTypeApi { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private BackOfficeChanges Changes { get; set; } = null!;
    [Inject] private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    private ConfigList<PaymentType> _List = null!;

    #endregion

    /// <summary>Whether a payment type is shown: the internal bookkeeping
    /// codes (credit, to be invoiced, credit adjustment, loss, surplus,
    /// opening balance, deposit) are hidden, whatever their case.</summary>
    public static bool IsListed(PaymentType paymentType) => !S_Hidden.Contains(paymentType.Type ?? string.Empty);

    /// <summary>
    /// OrdinalIgnoreCase makes "perte" and "PERTE" both hidden; a null Type is compared as an empty
    /// string, which is not in this set, so it stays listed.
    /// </summary>
    private static readonly HashSet<string> S_Hidden = new(["CL", "A FACTURER", "AJUST CL", "PERTE", "EXCEDENT", "AN", "ACOMPTE"], StringComparer.OrdinalIgnoreCase);

    private List<PaymentType> _All = new();

    /// <summary>Opens the edit dialog: no payment type ⇒ a new one, otherwise
    /// the given one. After a confirmed save, the change is marked and the
    /// list reloaded.</summary>
    private async Task OpenAsync(PaymentType? payment)
    {
        // A null payment opens the dialog in creation mode; Update serves both creating and
        // editing.
        var dlg = await DialogService.ShowAsync<PaymentTypeDialog>(string.Empty,
            new DialogParameters<PaymentTypeDialog>
            {
                { x => x.Item, payment },
                { x => x.Save, Update }
            },
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true });
        var result = await dlg.Result;
        // Only a dialog closed with true counts as saved; cancel, Escape, or any other result
        // leaves the change flag and the list untouched.
        if (result is not null && !result.Canceled && result.Data is bool b && b)
        {
            await ChangedAsync(L["PaymentTypeSaved"]);
        }
    }

    /// <summary>Saves the edited payment type and returns the message to
    /// display when the server refuses it.</summary>
    private async Task<string?> Update(PaymentType edited)
    {
        // Returns null when the server accepts the save; any returned text is the refusal the
        // dialog shows, keeping it open.
        return ApiMessages.ForDisplay(ReferenceEditDialog.Refusal(await PaymentTypeApi.UpdatePaymentTypeApiAsync(edited)));
    }

    /// <summary>Reads the current selection, then opens the selection dialog
    /// over the listed payment types; the dialog saves the ticked ones. After
    /// a confirmed save, the change is marked and the list reloaded.</summary>
    private async Task SelectAsync()
    {
        var read = await PaymentTypeApi.GetPaymentTypeSelectionApiAsync();
        // A failed read stops here so the dialog never opens over an unknown selection, which
        // would save ticks over existing data.
        if (!read.IsSuccess)
        {
            // ForDisplay may yield null; an empty string keeps Snackbar.Add from receiving null.
            Snackbar.Add(ApiMessages.ForDisplay(read.ErrorMessage) ?? string.Empty, Severity.Error);
            return;
        }
        var dlg = await DialogService.ShowAsync<PaymentTypeSelectionDialog>(string.Empty,
            new DialogParameters<PaymentTypeSelectionDialog>
            {
                { x => x.PaymentTypes, (IReadOnlyList<PaymentType>)_All },
                { x => x.Selected, read.Data ?? new List<Guid>() },
                {
                    x => x.Save, async (IReadOnlyList<Guid> ids) =>
                        ApiMessages.ForDisplay(ReferenceEditDialog.Refusal(await PaymentTypeApi.SavePaymentTypeSelectionApiAsync(ids)))
                }
            },
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true });
        var result = await dlg.Result;
        // Same rule as the edit dialog: only an explicit true marks the change and reloads.
        if (result is not null && !result.Canceled && result.Data is bool b && b)
        {
            await ChangedAsync(L["SelectionSaved"]);
        }
    }

    /// <summary>After any change: mark the payment types as changed,
    /// confirm, reload the list.</summary>
    private async Task ChangedAsync(string message)
    {
        // The flag is set before the reload so the tills are told of the change even if the reload
        // fails.
        Changes.Mark(ETransferConfigDataFlag.PaymentTypes);
        Snackbar.Add(message, Severity.Success);
        // Reloading runs Select again, which also refreshes _All for the next selection dialog.
        await _List.ReloadAsync();
    }

    /// <summary>
    /// Hand-written render tree: sequence numbers 0 to 25 must stay fixed and distinct per
    /// position, or the renderer's diffing mismatches frames and rebuilds or misplaces content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Brimera.CarreWebComponents.BackOffice.Referentials.ConfigList<Brimera.Objects.PaymentType>>(0);
        builder.AddComponentParameter(1, "Title", RuntimeHelpers.TypeCheck<string>(L["PaymentTypesTitle"]));
        builder.AddComponentParameter(2, "Flags", RuntimeHelpers.TypeCheck<ETransferConfigDataFlag>(ETransferConfigDataFlag.PaymentTypes));
        builder.AddComponentParameter(3, "TotalKey", "TotalPaymentTypes");
        // Select also refreshes _All as a side effect, so the selection dialog only sees what the
        // list last loaded; before the first load it gets an empty list. A null PaymentTypes gives
        // an empty list rather than an error.
        builder.AddComponentParameter(4, "Select", RuntimeHelpers.TypeCheck<Func<ConfigObject, IEnumerable<PaymentType>>>((ConfigObject config) => _All = config.PaymentTypes?.Where(IsListed)?.ToList() ?? new List<PaymentType>()));
        builder.AddComponentParameter(5, "EmptyText", RuntimeHelpers.TypeCheck<string>(L["NoPaymentType"]));
        builder.AddComponentParameter(6, "EmptyIcon", RuntimeHelpers.TypeCheck<string>("<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M19 14V6c0-1.1-.9-2-2-2H3c-1.1 0-2 .9-2 2v8c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2zm-2 0H3V6h14v8zm-7-7c-1.66 0-3 1.34-3 3s1.34 3 3 3 3-1.34 3-3-1.34-3-3-3zm13 0v11c0 1.1-.9 2-2 2H4v-2h17V7h2z\"/></g>"));
        // Search matches either the label or the code, e.g. "Card CB" for label "Card" and type
        // "CB".
        builder.AddComponentParameter(7, "SearchText", RuntimeHelpers.TypeCheck<Func<PaymentType, string?>>((PaymentType p) => $"{p.Label} {p.Type}"));
        // Active types come first (true sorts above false when descending), then by Index; e.g. an
        // inactive type with Index 1 is shown after an active one with Index 5.
        builder.AddComponentParameter(8, "Sort", RuntimeHelpers.TypeCheck<Func<IEnumerable<PaymentType>, IEnumerable<PaymentType>>>(items => items.OrderByDescending(p => p.IsActive).ThenBy(p => p.Index)));
        builder.AddComponentParameter(9, "OnNew", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, new Func<Task>(SelectAsync))));
        builder.AddComponentParameter(10, "NewLabel", RuntimeHelpers.TypeCheck<string>(L["SelectPaymentTypes"]));
        builder.AddComponentParameter(11, "NewIcon", RuntimeHelpers.TypeCheck<string>("<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,7h-9v2h9V7z M22,15h-9v2h9V15z M5.54,11L2,7.46l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,11z M5.54,19L2,15.46 l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,19z\"/>"));
        builder.AddAttribute(12, "Card", (RenderFragment<PaymentType>)((PaymentType payment) => (cardBuilder) =>
        {
            cardBuilder.OpenComponent<Brimera.CarreWebComponents.BackOffice.Components.ListCard>(13);
            cardBuilder.AddComponentParameter(14, "Title", RuntimeHelpers.TypeCheck<string>(payment.Label));
            cardBuilder.AddComponentParameter(15, "Subtitle", RuntimeHelpers.TypeCheck<string>(payment.Type));
            cardBuilder.AddComponentParameter(16, "OnClick", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => OpenAsync(payment))));
            cardBuilder.AddAttribute(17, "Info", (RenderFragment)((infoBuilder) =>
            {
                infoBuilder.OpenElement(18, "div");
                infoBuilder.AddAttribute(19, "class", "bo-card-meta");
                infoBuilder.AddContent(20, L["Drawer"]);
                infoBuilder.AddContent(21, " : ");
                infoBuilder.AddContent(22, payment.OpenCashDrawer ? L["Yes"] : L["No"]);
                infoBuilder.AddMarkupContent(23, " · ");
                infoBuilder.AddContent(24, payment.IsActive ? L["Active"] : L["Inactive"]);
                infoBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();
        }));
        // _List is set only once ConfigList has rendered; ChangedAsync relies on it, which holds
        // because it runs only from dialogs opened out of that list.
        builder.AddComponentReferenceCapture(25, (value) => { _List = (Brimera.CarreWebComponents.BackOffice.Referentials.ConfigList<Brimera.Objects.PaymentType>)value; });
        builder.CloseComponent();
    }
}
