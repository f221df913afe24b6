/*
 * Collects one cash-book movement (payment mode, direction, date, amount, category and comment)
 * and returns it as a CashBookItemRequest. AskAsync opens the component through the MudBlazor
 * dialog service, passes in the mode and category lists, awaits the outcome and turns a cancel
 * into null. The component writes its markup by hand in BuildRenderTree, and every input writes
 * into the private fields, which the next render reads back. SelectMode and SelectKind keep the
 * mode, kind and category consistent with each other, and Save checks CanSave, normalises the date
 * and comment, and closes the dialog with the request.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.CashBook.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.CashBook;

[Authorize]
public class CashBookItemDialog : ComponentBase
{
    /// <summary>
    /// Plain directions; alongside them, _Kind can also hold the two vault-transfer literals used
    /// by IsVaultTransfer.
    /// </summary>
    private const string OutKind = "OUT";
    private const string InKind = "IN";

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject]
    private IStringLocalizer<CashBookText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter, EditorRequired]
    public IReadOnlyList<string> Modes { get; set; } = Array.Empty<string>();

    [Parameter, EditorRequired]
    public IReadOnlyList<string> OutCategories { get; set; } = Array.Empty<string>();

    [Parameter, EditorRequired]
    public IReadOnlyList<string> InCategories { get; set; } = Array.Empty<string>();

    /// <summary>Optional pre-selected mode (e.g. "ESP").</summary>
    [Parameter]
    public string? DefaultMode { get; set; }

    /// <summary>
    /// Generated once per dialog instance and sent unchanged in the request built by Save.
    /// </summary>
    private readonly string _OperationId = Guid.NewGuid().ToString("N");
    /// <summary>
    /// Placeholder value; OnInitialized replaces it from DefaultMode or Modes.
    /// </summary>
    private string _Mode = "ESP";
    private string _Kind = OutKind;
    private string _Category = string.Empty;
    private string? _Comment;
    private decimal _Amount;
    /// <summary>
    /// Starts at today; the date picker can set it to null, in which case Save sends no date.
    /// </summary>
    private DateTime? _Date = DateTime.Today;

    /// <summary>
    /// These two kinds are offered in the movement list only while the mode is "ESP".
    /// </summary>
    private bool IsVaultTransfer => _Kind is "VERS LA CAISSE" or "DEPUIS LA CAISSE";

    /// <summary>
    /// "VERS LA CAISSE" counts as outgoing and "DEPUIS LA CAISSE" as incoming, so each vault
    /// transfer also picks a category list.
    /// </summary>
    private bool IsOut => _Kind is OutKind or "VERS LA CAISSE";

    /// <summary>
    /// Vault transfers need no category. For example, amount 0 gives false, while amount 20 with
    /// kind "DEPUIS LA CAISSE" and an empty category gives true.
    /// </summary>
    private bool CanSave => _Amount > 0m
        && !string.IsNullOrWhiteSpace(_Mode)
        && (IsVaultTransfer || !string.IsNullOrWhiteSpace(_Category));

    /// <summary>
    /// Depends on _Kind, so changing the kind from OUT to IN switches to the other list.
    /// </summary>
    private IReadOnlyList<string> Categories => IsOut ? OutCategories : InCategories;

    protected override void OnInitialized()
    {
        // DefaultMode is used only when it is non-empty and present in Modes. Otherwise the first
        // mode is used, or "ESP" when Modes is empty. For example, DefaultMode "X" with Modes
        // ["ESP","CHQ"] yields "ESP".
        _Mode = DefaultMode is { Length: > 0 } d && Modes.Contains(DefaultMode)
            ? DefaultMode
            : Modes.FirstOrDefault() ?? "ESP";
        // _Kind is still OUT here, so this takes the first out category. If OutCategories is empty
        // it stays empty, and CanSave is false until a category exists.
        _Category = Categories.FirstOrDefault() ?? string.Empty;
    }

    private void SelectMode(string mode)
    {
        _Mode = mode;
        // Vault transfers are cash-only; for other modes the movement is an out of that payment mode.
        if (mode != "ESP" && IsVaultTransfer)
        {
            // Going through SelectKind also re-checks the category against the out list.
            SelectKind(OutKind);
        }
    }

    private void SelectKind(string kind)
    {
        _Kind = kind;
        // Keep the selected category valid for the movement's nature (out vs in).
        if (!Categories.Contains(_Category))
        {
            // For example, switching from OUT to IN when the current category is absent from
            // InCategories selects the first in category. The category is still updated for vault
            // kinds even though its select is hidden.
            _Category = Categories.FirstOrDefault() ?? string.Empty;
        }
    }

    private void Save()
    {
        // Guards against a call when the action button's state is stale, since CanSave reaches it
        // only as a parameter value.
        if (!CanSave) return;

        // Today → actual time of day; past → start of that day.
        DateTime? date = _Date is { } d
            ? d.Date + (d.Date == DateTime.Today ? DateTime.Now.TimeOfDay : TimeSpan.Zero)
            : null;

        // For vault transfers the kind literal is sent as the category. A comment that is only
        // whitespace becomes null, and any other comment is trimmed. Closing with Ok hands the
        // request to AskAsync.
        MudDialog.Close(DialogResult.Ok(new CashBookItemRequest
        {
            OperationId = _OperationId,
            Type = _Mode,
            IsOut = IsOut,
            Amount = _Amount,
            Category = IsVaultTransfer ? _Kind : _Category,
            Comment = string.IsNullOrWhiteSpace(_Comment) ? null : _Comment.Trim(),
            Date = date
        }));
    }

    /// <summary>
    /// Produces a canceled result, which AskAsync maps to null.
    /// </summary>
    private void Cancel() => MudDialog.Cancel();

    public static async Task<CashBookItemRequest?> AskAsync(IDialogService dialogService,
        IReadOnlyList<string> modes,
        IReadOnlyList<string> outCategories,
        IReadOnlyList<string> inCategories,
        string? defaultMode = null)
    {
        // Keys use nameof so they match the parameter property names.
        DialogParameters parameters = new()
        {
            { nameof(Modes), modes },
            { nameof(OutCategories), outCategories },
            { nameof(InCategories), inCategories },
            { nameof(DefaultMode), defaultMode }
        };
        // Escape and backdrop clicks are disabled, so the dialog ends only through the save or
        // cancel actions. The title comes from TitleContent, hence the empty string.
        IDialogReference dialog = await dialogService.ShowAsync<CashBookItemDialog>(string.Empty, parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.Large,
            FullWidth = true,
            CloseOnEscapeKey = false,
            BackdropClick = false
        });
        DialogResult? result = await dialog.Result;

        // Also returns null if the data is not a CashBookItemRequest.
        return result is null || result.Canceled ? null : result.Data as CashBookItemRequest;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each fragment uses its own range of sequence numbers: title 3–6, content 8–90, actions
        // 92–97. The gaps leave room for the four numbers AddSelectItem consumes.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)BuildTitle);
        builder.AddAttribute(7, "DialogContent", (RenderFragment)BuildContent);
        builder.AddAttribute(91, "DialogActions", (RenderFragment)BuildActions);
        builder.CloseComponent();
    }

    private void BuildTitle(RenderTreeBuilder title)
    {
        title.OpenComponent<MudText>(3);
        title.AddComponentParameter(4, "Typo", Typo.h6);
        title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["AddTitle"].Value)));
        title.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder content)
    {
        // Payment mode
        content.OpenComponent<MudSelect<string>>(8);
        content.AddComponentParameter(9, "Value", _Mode);
        // Routes the choice through SelectMode so the kind is corrected when leaving cash mode.
        content.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, SelectMode));
        content.AddComponentParameter(11, "Label", L["Mode"].Value);
        content.AddComponentParameter(12, "Dense", true);
        content.AddComponentParameter(13, "Margin", Margin.Dense);
        content.AddComponentParameter(14, "Variant", Variant.Outlined);
        content.AddComponentParameter(15, "Class", "mb-2");
        content.AddAttribute(16, "ChildContent", (RenderFragment)(items =>
        {
            foreach (string mode in Modes)
            {
                // Each item in this loop reuses sequences 17 to 20.
                AddSelectItem(items, 17, mode, PaymentType.GetPaymentTypeLabel(mode));
            }
        }));
        content.CloseComponent();

        // Movement kind
        content.OpenComponent<MudSelect<string>>(22);
        content.AddComponentParameter(23, "Value", _Kind);
        content.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, SelectKind));
        content.AddComponentParameter(25, "Label", L["Movement"].Value);
        content.AddComponentParameter(26, "Dense", true);
        content.AddComponentParameter(27, "Margin", Margin.Dense);
        content.AddComponentParameter(28, "Variant", Variant.Outlined);
        content.AddComponentParameter(29, "Class", "mb-2");
        content.AddAttribute(30, "ChildContent", (RenderFragment)(items =>
        {
            AddSelectItem(items, 31, OutKind, L["KindOut"].Value);
            AddSelectItem(items, 36, InKind, L["KindIn"].Value);
            // Matches SelectMode, which leaves the vault kinds when the mode stops being "ESP".
            if (_Mode == "ESP")
            {
                AddSelectItem(items, 40, "VERS LA CAISSE", L["ToDrawer"].Value);
                AddSelectItem(items, 45, "DEPUIS LA CAISSE", L["FromDrawer"].Value);
            }
        }));
        content.CloseComponent();

        // Date
        content.OpenComponent<MudDatePicker>(50);
        content.AddComponentParameter(51, "T", "DateTime?");
        content.AddComponentParameter(52, "Date", _Date);
        content.AddComponentParameter(53, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, date => _Date = date));
        content.AddComponentParameter(54, "Label", L["Date"].Value);
        // Future dates cannot be picked, so today is the latest date Save's time-of-day branch has
        // to handle.
        content.AddComponentParameter(55, "MaxDate", (DateTime?)DateTime.Today);
        content.AddComponentParameter(56, "Editable", true);
        content.AddComponentParameter(57, "Variant", Variant.Outlined);
        content.AddComponentParameter(58, "Margin", Margin.Dense);
        content.AddComponentParameter(59, "Class", "mb-2");
        content.CloseComponent();

        // Amount
        content.OpenComponent<NumberField<decimal>>(61);
        content.AddComponentParameter(62, "Value", _Amount);
        // With Immediate set, _Amount updates while typing, so the next render recomputes CanSave
        // for the save button.
        content.AddComponentParameter(63, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => _Amount = value));
        content.AddComponentParameter(64, "Label", L["Amount"].Value);
        content.AddComponentParameter(65, "Variant", Variant.Outlined);
        content.AddComponentParameter(66, "Margin", Margin.Dense);
        content.AddComponentParameter(67, "Immediate", true);
        content.AddComponentParameter(68, "Format", "0.##");
        content.AddComponentParameter(69, "InvalidText", L["InvalidAmount", string.Empty].Value);
        content.AddComponentParameter(70, "Class", "mb-2");
        content.CloseComponent();

        // Category (not used for vault transfers)
        if (!IsVaultTransfer)
        {
            content.OpenComponent<MudSelect<string>>(71);
            content.AddComponentParameter(72, "Label", L["Category"].Value);
            content.AddComponentParameter(73, "Dense", true);
            content.AddComponentParameter(74, "Margin", Margin.Dense);
            content.AddComponentParameter(75, "Variant", Variant.Outlined);
            content.AddComponentParameter(76, "Class", "mb-2");
            content.AddComponentParameter(77, "Value", _Category);
            content.AddComponentParameter(78, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Category = value));
            content.AddAttribute(79, "ChildContent", (RenderFragment)(items =>
            {
                // Follows IsOut, so after a kind change the re-render lists the other direction's
                // categories.
                foreach (string category in Categories)
                {
                    AddSelectItem(items, 80, category, category);
                }
            }));
            content.CloseComponent();
        }

        // Comment
        content.OpenComponent<MudTextField<string>>(84);
        content.AddComponentParameter(85, "Label", L["Comment"].Value);
        content.AddComponentParameter(86, "Variant", Variant.Outlined);
        content.AddComponentParameter(87, "Margin", Margin.Dense);
        content.AddComponentParameter(88, "Lines", 2);
        content.AddComponentParameter(89, "Value", _Comment);
        // Stored as typed; trimming happens only in Save.
        content.AddComponentParameter(90, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Comment = value));
        content.CloseComponent();
    }

    private void BuildActions(RenderTreeBuilder actions)
    {
        actions.OpenComponent<EditDialogActions>(92);
        // Recomputed on every render, so the button follows the current field values.
        actions.AddComponentParameter(93, "CanSave", CanSave);
        actions.AddComponentParameter(94, "OnSave", EventCallback.Factory.Create(this, Save));
        actions.AddComponentParameter(95, "OnCancel", EventCallback.Factory.Create(this, Cancel));
        actions.AddComponentParameter(96, "SaveLabel", L["Validate"].Value);
        actions.AddComponentParameter(97, "CancelLabel", L["Cancel"].Value);
        actions.CloseComponent();
    }

    /// <summary>
    /// Uses four consecutive sequence numbers starting at sequence, which is why callers space
    /// their values (31, 36, 40, 45).
    /// </summary>
    private static void AddSelectItem(RenderTreeBuilder items, int sequence, string value, string text)
    {
        items.OpenComponent<MudSelectItem<string>>(sequence);
        items.AddComponentParameter(sequence + 1, "Value", value);
        items.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(label => label.AddContent(sequence + 3, text)));
        items.CloseComponent();
    }
}
