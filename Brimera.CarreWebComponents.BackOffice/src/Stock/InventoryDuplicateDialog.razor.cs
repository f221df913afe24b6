/*
 * A MudBlazor dialog that duplicates the sheet identified by SourceSalesOrderId into a new sheet
 * whose id is generated when the dialog is created. The user chooses the new campaign label in an
 * autocomplete fed by Campaigns and can choose whether quantities are copied. These choices live
 * in _RefData and _CopyQty. SaveAsync packs them into a form for the caller's Save delegate, which
 * returns null on success or an error text. On success the dialog closes with Ok carrying the new
 * id. On error a snackbar shows the text and the dialog stays open.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public class InventoryDuplicateDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Référence de la feuille source — pré-remplit le nouveau libellé.</summary>
    [Parameter]
    public string? DefaultCampaign { get; set; }

    /// <summary>Campagnes de feuilles existantes (suggestions issues des sheets chargées).</summary>
    [Parameter]
    public IReadOnlyList<string> Campaigns { get; set; } = Array.Empty<string>();

    [Parameter]
    [EditorRequired]
    public Guid SourceSalesOrderId { get; set; }

    [Parameter]
    [EditorRequired]
    public Func<InventoryDuplicateFormRequest, Task<string?>> Save { get; set; } = null!;

    /// <summary>
    /// Created once per dialog instance, so a retry after a failed Save sends the same new id again
    /// rather than a fresh one.
    /// </summary>
    private readonly Guid _NewSalesOrderId = Guid.NewGuid();
    private string? _RefData;
    private bool _CopyQty;
    private bool _Busy;

    protected override void OnInitialized()
    {
        // When DefaultCampaign is null or blank, the field starts empty and Save stays disabled
        // until the user types a label.
        _RefData = DefaultCampaign;
    }

    /// <summary>
    /// Blank or whitespace text returns the whole Campaigns list. Any other text keeps the entries
    /// that contain it, ignoring case under the current culture, so "ab" matches "TABLE".
    /// </summary>
    private Task<IEnumerable<string>> SearchCampaigns(string? text, CancellationToken cancellationToken) =>
        Task.FromResult(Campaigns.Where(c =>
            string.IsNullOrWhiteSpace(text) ||
            c.Contains(text, StringComparison.CurrentCultureIgnoreCase)));

    private async Task SaveAsync()
    {
        _Busy = true;
        try
        {
            InventoryDuplicateFormRequest form = new()
            {
                SourceSalesOrderId = SourceSalesOrderId,
                NewSalesOrderId    = _NewSalesOrderId,
                NewRefData         = _RefData?.Trim(),
                CopyQty            = _CopyQty
            };
            string? error = await Save(form);
            if (error is not null)
            {
                Snackbar.Add(error, Severity.Error);
                return;
            }
            // The result carries the new sheet id so the caller can locate the created sheet.
            MudDialog.Close(DialogResult.Ok(_NewSalesOrderId));
        }
        finally
        {
            _Busy = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["DuplicateSheet"].Value)));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudAutocomplete<string>>(8);
            content.AddComponentParameter(9, "Label", L["Campaign"].Value);
            content.AddComponentParameter(10, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<string>>>(SearchCampaigns));
            content.AddComponentParameter(11, "CoerceText", true);
            // Lets a typed label that is not among the suggestions become the value, so a new
            // campaign name can be entered.
            content.AddComponentParameter(12, "CoerceValue", true);
            content.AddComponentParameter(13, "Clearable", true);
            content.AddComponentParameter(14, "MaxLength", 100);
            content.AddComponentParameter(15, "Required", true);
            content.AddComponentParameter(16, "RequiredError", L["RequiredField"].Value);
            content.AddComponentParameter(17, "Variant", Variant.Outlined);
            content.AddComponentParameter(18, "Margin", Margin.Dense);
            content.AddComponentParameter(19, "Class", "mb-2");
            content.AddComponentParameter(20, "Value", _RefData);
            // Each keystroke or selection updates _RefData and re-renders the dialog, which
            // recomputes CanSave.
            content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _RefData = value));
            content.CloseComponent();
            content.AddMarkupContent(22, "\r\n        ");
            content.OpenComponent<MudSwitch<bool>>(23);
            content.AddComponentParameter(24, "Label", L["KeepQuantities"].Value);
            content.AddComponentParameter(25, "Color", Color.Primary);
            content.AddComponentParameter(26, "Value", _CopyQty);
            content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _CopyQty = value));
            content.CloseComponent();
        }));
        builder.AddAttribute(28, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(29);
            // An empty or whitespace-only label disables Save.
            actions.AddComponentParameter(30, "CanSave", !string.IsNullOrWhiteSpace(_RefData));
            actions.AddComponentParameter(31, "Busy", _Busy);
            actions.AddComponentParameter(32, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
            actions.AddComponentParameter(33, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(34, "SaveLabel", L["Valid"].Value);
            actions.AddComponentParameter(35, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
