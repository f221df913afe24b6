/*
 * Collects a counted amount per payment type for a cash book month and turns the counted lines
 * into an inventory request. AskAsync builds the rows with BuildRows, opens this dialog with them
 * and the first-use flag, and awaits its result. The component edits the shared Row objects in
 * place through the checkbox, number and reason callbacks. Save closes the dialog with the counted
 * entries and a fixed operation id, while Cancel closes it without data, which AskAsync turns into
 * null.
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
public class CashBookInventoryDialog : ComponentBase
{
    [Inject] private IStringLocalizer<CashBookText> L { get; set; }
    [Inject] private EstablishmentCurrency Currency { get; set; }

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
    [Parameter, EditorRequired] public IReadOnlyList<Row> Rows { get; set; } = Array.Empty<Row>();
    [Parameter] public bool IsFirstUse { get; set; }

    /// <summary>
    /// Generated once per dialog instance, so the request built by Save carries the same id for as
    /// long as this dialog lives; the "N" format gives 32 hex digits without hyphens.
    /// </summary>
    private readonly string _OperationId = Guid.NewGuid().ToString("N");
    private List<Row> _Rows = [];

    /// <summary>
    /// True only when at least one row is ticked; with an empty row list it stays false, so saving
    /// is disabled and Save returns early.
    /// </summary>
    private bool CanSave => _Rows.Any(row => row.IsCounted);

    protected override void OnInitialized()
    {
        // Copies the list but not the rows: each Row is a class, so edits made in the dialog
        // change the same objects the caller passed in.
        _Rows = Rows.ToList();

        if (IsFirstUse)
        {
            // First use: every line starts counted at its expected amount;
            // the user can adjust any figure first.
            foreach (var row in _Rows)
                Count(row, counted: true);
        }
    }

    /// <summary>
    /// The loop over _Rows reuses the same sequence numbers for every row, and no keys are set, so
    /// rows are matched between renders by their position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                text.AddContent(6, (IsFirstUse ? L["FirstUseTitle"] : L["CountTitle"]).Value)));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(8);
            content.AddComponentParameter(9, "Typo", Typo.caption);
            content.AddComponentParameter(10, "Class", "mb-2");
            content.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                text.AddContent(12, (IsFirstUse ? L["FirstUseHelp"] : L["CountHelp"]).Value)));
            content.CloseComponent();

            foreach (var row in _Rows)
            {
                content.OpenComponent<MudPaper>(13);
                content.AddComponentParameter(14, "Outlined", true);
                content.AddComponentParameter(15, "Class", "pa-2 mb-2");
                content.AddAttribute(16, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudStack>(17);
                    paper.AddComponentParameter(18, "Row", true);
                    paper.AddComponentParameter(19, "AlignItems", (AlignItems?)AlignItems.Center);
                    paper.AddComponentParameter(20, "Justify", (Justify?)Justify.SpaceBetween);
                    paper.AddAttribute(21, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<MudCheckBox<bool>>(22);
                        stack.AddComponentParameter(23, "Value", row.IsCounted);
                        stack.AddComponentParameter(24, "ValueChanged",
                                                    EventCallback.Factory.Create<bool>(this, counted => Count(row, counted)));
                        stack.AddComponentParameter(25, "Label", row.Label);
                        stack.AddComponentParameter(26, "Dense", true);
                        stack.CloseComponent();

                        stack.OpenComponent<MudText>(28);
                        stack.AddComponentParameter(29, "Typo", Typo.caption);
                        stack.AddComponentParameter(30, "Class", "mud-text-secondary");
                        stack.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(32, L["Expected"].Value);
                            text.AddContent(33, " ");
                            text.AddContent(34, Currency.Format(row.Expected));
                        }));
                        stack.CloseComponent();
                    }));
                    paper.CloseComponent();

                    // The amount field, difference and reason only exist for ticked rows, so an
                    // unticked row shows just its label and expected balance.
                    if (row.IsCounted)
                    {
                        paper.OpenComponent<NumberField<decimal>>(35);
                        paper.AddComponentParameter(36, "Value", row.Counted);
                        paper.AddComponentParameter(37, "ValueChanged",
                                                    EventCallback.Factory.Create<decimal>(this, value => row.Counted = value));
                        paper.AddComponentParameter(38, "Label", L["Counted"].Value);
                        paper.AddComponentParameter(39, "Variant", Variant.Outlined);
                        paper.AddComponentParameter(40, "Margin", Margin.Dense);
                        paper.AddComponentParameter(41, "Immediate", true);
                        paper.AddComponentParameter(42, "Min", (decimal?)0m);
                        paper.AddComponentParameter(43, "Format", "0.##");
                        paper.AddComponentParameter(44, "InvalidText", L["InvalidAmount", string.Empty].Value);
                        paper.CloseComponent();

                        // Example: expected 100 and counted 105 shows "+" followed by the
                        // formatted 5. For counted 95.5 the difference is -4.5 and no "+" is
                        // added, so any minus sign comes from Currency.Format.
                        if (row.Counted != row.Expected)
                        {
                            paper.OpenComponent<MudText>(45);
                            paper.AddComponentParameter(46, "Typo", Typo.caption);
                            paper.AddComponentParameter(47, "Color", Color.Warning);
                            paper.AddComponentParameter(48, "Class", "mt-1");
                            paper.AddAttribute(49, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(50, L["Difference"].Value);
                                text.AddContent(51, " ");
                                text.AddContent(52, (row.Counted > row.Expected ? "+" : string.Empty) + Currency.Format(row.Counted - row.Expected));
                            }));
                            paper.CloseComponent();

                            // The reason field disappears once the counted amount matches the
                            // expected one again, and Save then drops whatever reason was typed.
                            paper.OpenComponent<MudTextField<string>>(54);
                            paper.AddComponentParameter(55, "Label", L["Reason"].Value);
                            paper.AddComponentParameter(56, "Variant", Variant.Outlined);
                            paper.AddComponentParameter(57, "Margin", Margin.Dense);
                            paper.AddComponentParameter(58, "Class", "mt-1");
                            paper.AddComponentParameter(59, "Value", row.Reason);
                            paper.AddComponentParameter(60, "ValueChanged",
                                                        EventCallback.Factory.Create<string>(this, value => row.Reason = value));
                            paper.CloseComponent();
                        }
                    }
                }));
                content.CloseComponent();
            }
        }));
        builder.AddAttribute(61, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(62);
            // Recomputed on every render, so the save button follows the checkboxes as they
            // change.
            actions.AddComponentParameter(63, "CanSave", CanSave);
            actions.AddComponentParameter(64, "OnSave", EventCallback.Factory.Create(this, Save));
            actions.AddComponentParameter(65, "OnCancel", EventCallback.Factory.Create(this, Cancel));
            actions.AddComponentParameter(66, "SaveLabel", L["Validate"].Value);
            actions.AddComponentParameter(67, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static because it only touches the given row.
    /// </summary>
    private static void Count(Row row, bool counted)
    {
        row.IsCounted = counted;
        if (counted) row.Counted = row.Expected;
    }

    private void Save()
    {
        // Repeats the CanSave check so that a call with nothing counted never closes the dialog.
        if (!CanSave) return;

        // Only the lines the user actually counted are recorded. No reason is
        // mandatory; it is kept only when the counted amount differs.
        List<CashBookInventoryEntry> entries = _Rows
                                               .Where(row => row.IsCounted)
                                               .Select(row => new CashBookInventoryEntry
                                               {
                                                   Type = row.Type,
                                                   Counted = row.Counted,
                                                   Reason = string.IsNullOrWhiteSpace(row.Reason) || row.Counted == row.Expected
                                                       ? null
                                                       : row.Reason.Trim()
                                               })
                                               .ToList();

        // The request becomes the dialog result's data, which AskAsync reads back with a type
        // check.
        MudDialog.Close(DialogResult.Ok(new CashBookInventoryRequest
        {
            OperationId = _OperationId,
            Entries = entries
        }));
    }

    /// <summary>
    /// Produces a cancelled result, which AskAsync turns into null.
    /// </summary>
    private void Cancel() => MudDialog.Cancel();

    /// <summary>
    ///     Builds one line per payment type of the month, the cash counter ("ESP") first.
    /// </summary>
    public static List<Row> BuildRows(CashBookMonth month, bool isFirstUse)
    {
        // Opening balances entered at installation, by payment type.
        Dictionary<string, decimal> suggested = month.FirstUseLines
                                                     .Where(line => !string.IsNullOrWhiteSpace(line.Type))
                                                     .GroupBy(line => line.Type)
                                                     .ToDictionary(group => group.Key, group => group.First().SuggestedValue);

        // Candidate types are "ESP" first, then the month's line types, then the first-use types.
        // Blank types are dropped, as are types that PaymentType.IsESPInCashBook flags, except
        // "ESP" itself, so "ESP" always gets a row even without lines. Distinct is ordinal, so
        // types differing only in case stay separate rows. Expected comes from the suggested
        // opening balance on first use, taking the first first-use line per type. Otherwise it is
        // the live line's balance, or else the balance of the latest-dated line, or else 0.
        // Example: lines of type "CB" dated the 1st and 5th, neither live, give the 5th's balance;
        // equal dates resolve to the later line in month.Lines, since OrderBy keeps input order.
        return new[] { "ESP" }.Concat(month.Lines.Select(line => line.Type))
                              .Concat(month.FirstUseLines.Select(line => line.Type))
               .Where(type => !string.IsNullOrWhiteSpace(type)
                              &&
                              (type == "ESP" || !Brimera.Objects.PaymentType.IsESPInCashBook(type)))
               .Distinct(StringComparer.Ordinal)
               // The cash counter ("ESP") is always the first line; the other
               // payment types follow, sorted by label.
               .OrderBy(type => type == "ESP" ? 0 : 1)
               .ThenBy(Brimera.Objects.PaymentType.GetPaymentTypeLabel, StringComparer.CurrentCulture)
               .Select(type => new Row
               {
                   Type = type,
                   Label = Brimera.Objects.PaymentType.GetPaymentTypeLabel(type),
                   Expected = isFirstUse && suggested.TryGetValue(type, out var baseline)
                               ? baseline
                               : month.Lines.FirstOrDefault(line => line.Type == type && line.IsLive)?.Balance
                                 ?? month.Lines.Where(line => line.Type == type)
                                         .OrderBy(line => line.Date)
                                         .LastOrDefault()?.Balance
                                 ?? 0
               })
               .ToList();
    }

    /// <summary>
    ///     Shows the cash count dialog for the month and returns the request
    ///     to send, or null when the user cancels.
    /// </summary>
    public static async Task<CashBookInventoryRequest?> AskAsync(IDialogService dialogService, CashBookMonth month)
    {
        // The same NeedsFirstInventory flag picks the expected amounts in BuildRows and the
        // dialog's first-use texts and pre-ticked rows.
        DialogParameters<CashBookInventoryDialog> parameters = new()
        {
            { x => x.Rows, BuildRows(month, month.NeedsFirstInventory) },
            { x => x.IsFirstUse, month.NeedsFirstInventory }
        };

        // The title argument is empty because TitleContent renders the title; escape and backdrop
        // clicks cannot close the dialog.
        IDialogReference dialog = await dialogService.ShowAsync<CashBookInventoryDialog>(string.Empty,
                                      parameters,
                                      new DialogOptions
                                      {
                                          MaxWidth = MaxWidth.ExtraExtraLarge,
                                          FullWidth = true,
                                          CloseOnEscapeKey = false,
                                          BackdropClick = false
                                      });

        DialogResult? result = await dialog.Result;

        // A missing or cancelled result gives null, and so does data that is not a
        // CashBookInventoryRequest, because of the as cast.
        return result is { Canceled: false }
                   ? result.Data as CashBookInventoryRequest
                   : null;
    }

    /// <summary>
    /// Type, Label and Expected are fixed when BuildRows creates the row; IsCounted, Counted and
    /// Reason are changed by the dialog and read by Save.
    /// </summary>
    public sealed class Row
    {
        public required string Type { get; init; }
        public required string Label { get; init; }
        public decimal Expected { get; init; }
        public bool IsCounted { get; set; }
        public decimal Counted { get; set; }
        public string? Reason { get; set; }
    }
}
