/*
 * Edits a supplier in a MudBlazor dialog, working on a copy rebuilt from a serialized snapshot of
 * the Supplier parameter. The same snapshot is compared with the current serialization to detect
 * edits. Save rejects a blank name and closes at once when nothing changed. Otherwise it loads
 * every supplier to reject a duplicate name, then stores the copy and returns the stored supplier.
 * Delete asks for confirmation and refuses while any product line names this supplier. Both
 * successful paths mark the Suppliers flag on BackOfficeChanges and close the dialog, and _Saving
 * is raised during either operation and passed to the header as Busy.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects.Services.ApiServices;

using MudBlazor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Products.Suppliers;

/// <summary>
/// Fenetre de saisie d'un fournisseur : nom requis, controle des homonymes,
/// suppression refusee s'il reste des produits chez ce fournisseur.
/// </summary>
[Authorize]
public class SupplierFormDialog : ComponentBase
{
    /// <summary>
    /// Fournisseur recu ; la saisie se fait sur une copie, enregistree par
    /// la fenetre elle-meme.
    /// </summary>
    [Parameter, EditorRequired]
    public Supplier Supplier { get; set; } = null!;

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ISnackbar? Snackbar { get; set; }

    [Inject]
    private IDialogService? DialogService { get; set; }

    [Inject]
    private BackOfficeChanges? Changes { get; set; }

    [Inject]
    private ProductApiService? ProductApiService { get; set; }

    [Inject]
    private SupplierApiService? SupplierApiService { get; set; }

    [Inject]
    private IStringLocalizer<ProductsText>? L { get; set; }

    [Inject]
    private EstablishmentCurrency? Currency { get; set; }

    /// <summary>
    /// Copie locale editable.
    /// </summary>
    private Supplier _Supplier = new();

    /// <summary>
    /// Photographie de depart, pour detecter toute modification.
    /// </summary>
    private string _Original = string.Empty;

    private string? _NameError;
    private bool _Saving;

    /// <summary>
    /// A whitespace-only name counts as missing. This one check drives both Save's early return and
    /// the error state of the name field.
    /// </summary>
    private bool NameMissing => string.IsNullOrWhiteSpace(_Supplier.Name);

    /// <summary>
    /// Compares the current serialization with the snapshot. Editing Phone and then typing the
    /// original value back therefore counts as no change.
    /// </summary>
    private bool HasChanges => ObjectHelper.SerializeObject(_Supplier) != _Original;

    protected override void OnInitialized()
    {
        // The snapshot is taken once, from the parameter as first received. _Supplier is rebuilt
        // from it rather than assigned the parameter, so field edits land on the rebuilt object. A
        // later change to the Supplier parameter is not picked up.
        _Original = ObjectHelper.SerializeObject(Supplier);
        _Supplier = ObjectHelper.DeserializeObject<Supplier>(_Original);
    }

    /// <summary>
    /// Suppression apres confirmation : refusee s'il reste des produits
    /// chez ce fournisseur.
    /// </summary>
    private async Task Delete()
    {
        // Only an explicit Yes (true) continues; No or closing the box returns before _Saving is
        // raised.
        if (await DialogService!.ShowMessageBoxAsync(L!["Confirm"],
            L["DeleteSupplierConfirm", Supplier.Name],
            L["Yes"], L["No"]) != true) return;

        _Saving = true;
        try
        {
            // Loads product lines with default filters and matches them here against
            // Supplier.Name. That is the name passed in, not the edited copy, so an unsaved rename
            // does not affect the check.
            ApiResult<ProductLineResult> products =
                await ProductApiService!.GetProductLinesApiAsync(new ProductFilters());
            if (!products.IsSuccess)
            {
                Snackbar!.Add($"{L!["Error"]} : {products.ErrorMessage.ForDisplay()}", Severity.Error);
                return;
            }
            // The match is an exact, case-sensitive name comparison. A null list counts as empty,
            // which lets the deletion proceed.
            if ((products.Data?.ProductLines ?? []).Any(p => p.SupplierName == Supplier.Name))
            {
                await DialogService!.ShowMessageBoxAsync(L["Error"], L["SupplierHasProducts"], "OK");
                return;
            }

            ApiResult<bool> deleted = await SupplierApiService!.DeleteSupplierApiAsync(Supplier.SupplierId);
            if (!deleted.IsSuccess)
            {
                await DialogService.ShowMessageBoxAsync(L["Error"], deleted.ErrorMessage!.ForDisplay() ?? string.Empty, "OK");
                return;
            }

            // Closes with true, so the caller can tell a deletion from a save, which closes with a
            // Supplier.
            Changes!.Mark(ETransferConfigDataFlag.Suppliers);
            Snackbar!.Add(L["SupplierDeleted", Supplier.Name], Severity.Success);
            MudDialog!.Close(DialogResult.Ok(true));
        }
        finally
        {
            // Runs on every exit, including the early returns and any exception, so the header is
            // not left busy.
            _Saving = false;
        }
    }

    /// <summary>
    /// Persistance directe : le nom est controle d'abord, puis le
    /// fournisseur enregistre est renvoye au parent.
    /// </summary>
    private async Task Save()
    {
        // A blank name just returns; the name field already shows the NameRequired error.
        if (NameMissing) return;
        if (!HasChanges)
        {
            // With no edits, nothing is called and the caller gets back the same Supplier instance
            // it passed in.
            MudDialog!.Close(DialogResult.Ok(Supplier));
            return;
        }

        _Saving = true;
        try
        {
            ApiResult<Supplier[]> all = await SupplierApiService!.GetSuppliersApiAsync();
            if (!all.IsSuccess)
            {
                Snackbar!.Add($"{L!["Error"]} : {all.ErrorMessage.ForDisplay()}", Severity.Error);
                return;
            }

            // Trim is safe here because NameMissing has excluded null and blank names. The trimmed
            // name is written back only after the duplicate check passes. For example, " Acme " is
            // rejected when another supplier is named "acme", while changing only the case of this
            // supplier's own name passes because its own id is excluded.
            string name = _Supplier.Name.Trim();
            if ((all.Data ?? []).Any(s => s.SupplierId != _Supplier.SupplierId
                && string.Equals(s.Name?.Trim(), name, StringComparison.CurrentCultureIgnoreCase)))
            {
                // The message appears under the name field and lasts until the next edit clears it
                // through ValueChanged.
                _NameError = L!["SupplierExists", name].Value;
                return;
            }
            _Supplier.Name = name;

            ApiResult<Supplier> saved = await SupplierApiService.SaveSupplierApiAsync(_Supplier);
            if (saved.IsSuccess)
            {
                Changes!.Mark(ETransferConfigDataFlag.Suppliers);
                // Returns the stored supplier from the API, or the local copy when the result
                // carries no data.
                MudDialog!.Close(DialogResult.Ok(saved.Data ?? _Supplier));
            }
            else
            {
                // The dialog stays open with the edits intact, so the user can retry.
                Snackbar!.Add($"{L!["Error"]} : {saved.ErrorMessage.ForDisplay()}", Severity.Error);
            }
        }
        finally
        {
            _Saving = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<FormDialogHeader>(3);
            content.AddComponentParameter(4, "Busy", _Saving);
            content.AddComponentParameter(5, "Title", L!["SupplierTitle", Supplier.Name].Value);
            // The header's back action runs Save, so leaving goes through validation and
            // persistence. A blank or duplicate name keeps the dialog open.
            content.AddComponentParameter(6, "OnBack", EventCallback.Factory.Create(this, Save));
            content.AddComponentParameter(7, "OnDelete", EventCallback.Factory.Create(this, Delete));
            content.AddComponentParameter(8, "BackLabel", L["Back"].Value);
            content.AddComponentParameter(9, "DeleteLabel", L["Delete"].Value);
            content.CloseComponent();

            content.OpenComponent<MudGrid>(10);
            content.AddComponentParameter(11, "Spacing", 2);
            content.AddComponentParameter(12, "Class", "pa-4");
            content.AddAttribute(13, "ChildContent", (RenderFragment)RenderFields);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Champs de la fiche fournisseur.
    /// </summary>
    private void RenderFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "sm", 8);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudTextField<string>>(4);
            item.AddComponentParameter(5, "Label", L!["Name"].Value);
            item.AddComponentParameter(6, "Required", true);
            item.AddComponentParameter(7, "RequiredError", L["RequiredField"].Value);
            item.AddComponentParameter(8, "Immediate", true);
            // The field is in error when the name is blank or a duplicate. ErrorText prefers the
            // blank-name message when both apply.
            item.AddComponentParameter(9, "Error", NameMissing || _NameError is not null);
            item.AddComponentParameter(10, "ErrorText", NameMissing ? L["NameRequired"].Value : _NameError);
            item.AddComponentParameter(11, "Variant", Variant.Outlined);
            item.AddComponentParameter(12, "Margin", Margin.Dense);
            item.AddComponentParameter(13, "AutoFocus", true);
            item.AddComponentParameter(14, "Value", _Supplier.Name);
            // Any keystroke clears the duplicate error, because Save checks the name against the
            // list again.
            item.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                _Supplier.Name = value;
                _NameError = null;
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        // Each call gets its own outer sequence number (16 to 21) and opens a region. An sm of
        // null leaves the item full width at every size, while Phone and Mobile with 6 each sit
        // side by side from the sm breakpoint up.
        AddTextItem(builder, 16, 4, L!["AccountNumber"], _Supplier.AccountingCode, value => _Supplier.AccountingCode = value);
        AddTextItem(builder, 17, null, L["Contact"], _Supplier.ContactName, value => _Supplier.ContactName = value);
        AddTextItem(builder, 18, 6, L["Phone"], _Supplier.Phone, value => _Supplier.Phone = value, InputType.Telephone);
        AddTextItem(builder, 19, 6, L["Mobile"], _Supplier.Mobile, value => _Supplier.Mobile = value, InputType.Telephone);
        AddTextItem(builder, 20, null, L["Email"], _Supplier.Email, value => _Supplier.Email = value, InputType.Email);
        AddTextItem(builder, 21, null, L["OtherInformation"], _Supplier.Description, value => _Supplier.Description = value, lines: 3);
    }

    /// <summary>
    /// Cellule de grille contenant un champ texte lie a une propriete du fournisseur.
    /// </summary>
    private void AddTextItem(RenderTreeBuilder builder, int sequence, int? sm, string label, string? value,
        Action<string> setter, InputType? inputType = null, int? lines = null)
    {
        // The region gives each call its own sequence space, so the inner numbers 0 to 11 can
        // repeat across calls without clashing in the diff.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        // Options left unset are not passed at all, so MudBlazor's own defaults apply for sm,
        // InputType and Lines.
        if (sm.HasValue) builder.AddComponentParameter(2, "sm", sm.Value);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudTextField<string>>(4);
            item.AddComponentParameter(5, "Label", label);
            if (inputType.HasValue) item.AddComponentParameter(6, "InputType", inputType.Value);
            if (lines.HasValue) item.AddComponentParameter(7, "Lines", lines.Value);
            item.AddComponentParameter(8, "Variant", Variant.Outlined);
            item.AddComponentParameter(9, "Margin", Margin.Dense);
            item.AddComponentParameter(10, "Value", value);
            // The setter writes into _Supplier, which is how an edit shows up in HasChanges and
            // reaches Save.
            item.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
