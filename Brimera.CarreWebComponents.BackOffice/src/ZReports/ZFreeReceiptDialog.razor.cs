/*
 * Shows a dialog where the user picks quantities from a sales order's top-level lines and returns
 * them as a request for a PDF receipt covering only those quantities. AskAsync opens the dialog
 * and waits for it to close. OnParametersSet splits Details into top-level lines and child lines.
 * Clicks on rows and buttons change only _Moved. Remaining is always recomputed from _Offered
 * minus _Moved, and every render rebuilds both panels and their totals from those two lists, so no
 * other state needs to be kept in step. Download closes the dialog with the chosen entries, and
 * Cancel closes it with no data.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using ZReportsText = Brimera.CarreWebComponents.BackOffice.ZReports.Resources.ZReportsText;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public class ZFreeReceiptDialog : ComponentBase
{
    /// <summary>
    /// Cascaded by the MudBlazor dialog host; Download and the Cancel button close the dialog
    /// through it.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter, EditorRequired]
    public SalesOrder Order { get; set; } = null!;

    /// <summary>
    /// Flat list of the order's details, where child lines point to their parent through
    /// ParentSalesOrderDetailId; an empty list leaves both panels empty.
    /// </summary>
    [Parameter]
    public IReadOnlyList<SalesOrderDetail> Details { get; set; } =
        Array.Empty<SalesOrderDetail>();

    /// <summary>
    /// Returns null when the dialog is cancelled or closed without data; otherwise returns the
    /// request that Download built.
    /// </summary>
    public static async Task<FreeReceiptPdfRequest?> AskAsync(
        IDialogService dialogService, SalesOrder order,
        IReadOnlyList<SalesOrderDetail> details)
    {
        var parameters = new DialogParameters<ZFreeReceiptDialog>
        {
            { x => x.Order, order },
            { x => x.Details, details }
        };
        var dialog = await dialogService.ShowAsync<ZFreeReceiptDialog>(
            string.Empty, parameters,
            new DialogOptions
            {
                MaxWidth = MaxWidth.Small, FullWidth = true, CloseButton = true
            });
        var result = await dialog.Result;
        if (result is null || result.Canceled)
            return null;
        // A result whose Data is not a FreeReceiptPdfRequest also yields null.
        return (result.Data as FreeReceiptPdfRequest) ?? null;
    }

    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// One user pick from a detail line; Qty is unsigned, since quantities come from Math.Abs of
    /// the line quantity.
    /// </summary>
    private sealed record Moved(SalesOrderDetail Detail, double Qty);
    /// <summary>
    /// Quantity of a top-level line not yet picked; only positive amounts are produced.
    /// </summary>
    private sealed record Rest(SalesOrderDetail Detail, double Qty);

    /// <summary>
    /// Picks in click order; the same detail can appear in several entries, one for each click.
    /// </summary>
    private readonly List<Moved> _Moved = new();

    /// <summary>
    /// Top-level lines in the order returned by FreeReceiptRules.Arrange; both panels list rows in
    /// this order.
    /// </summary>
    private List<SalesOrderDetail> _Offered = new();

    /// <summary>
    /// Starts as an empty lookup so the indexer has something to query before parameters are set; a
    /// parent with no children gives an empty sequence rather than throwing.
    /// </summary>
    private ILookup<Guid?, SalesOrderDetail> Children { get; set; } =
        Array.Empty<SalesOrderDetail>().ToLookup(it => it.ParentSalesOrderDetailId);

    /// <summary>
    /// auto-fit with a 260px minimum puts the ticket and target panels side by side, or stacks them
    /// when the dialog is too narrow.
    /// </summary>
    private const string Styles =
        "<style>\n" +
        ".fr { display: grid; grid-template-columns: repeat(auto-fit, minmax(260px, 1fr)); gap: 8px; }\n" +
        ".fr-head { display: flex; justify-content: space-between; align-items: center; padding: 4px 8px; border-bottom: 1px solid var(--mud-palette-lines-default); }\n" +
        ".fr-line { display: flex; gap: 8px; padding: 6px 8px; cursor: pointer; border-bottom: 1px solid var(--mud-palette-lines-default); }\n" +
        ".fr-line:hover { background: var(--mud-palette-action-default-hover); }\n" +
        ".fr-qty { width: 40px; text-align: right; font-weight: 600; }\n" +
        ".fr-name { flex: 1; }\n" +
        ".fr-child { display: block; font-size: 12px; color: var(--mud-palette-text-secondary); }\n" +
        ".fr-total { display: flex; justify-content: space-between; padding: 6px 8px; font-weight: 600; }\n" +
        "</style>\n";

    /// <summary>
    /// Runs each time parameters are set, so both collections are rebuilt from the current Details;
    /// _Moved is left as it is.
    /// </summary>
    protected override void OnParametersSet()
    {
        _Offered = FreeReceiptRules.Arrange(Details.Where(it => !it.ParentSalesOrderDetailId.HasValue));
        Children = Details.Where(it => it.ParentSalesOrderDetailId.HasValue)
            .ToLookup(it => it.ParentSalesOrderDetailId);
    }

    private IEnumerable<Rest> Remaining
    {
        get
        {
            // A line's remaining quantity is its absolute quantity minus every pick for it
            // (matched with ==); for a line of Qty -3 with picks 1 and 1, remaining is 1. Lines
            // that reach 0, including lines whose quantity is 0, are left out.
            return _Offered
                .Select(line => new Rest(line,
                    Math.Abs(line.Qty) - _Moved.Where(it => it.Detail == line).Sum(it => it.Qty)))
                .Where(it => it.Qty > 0);
        }
    }

    private void Move(SalesOrderDetail line)
    {
        // Same subtraction as Remaining; for example, a line of 5 with 2 already picked leaves 3.
        var remaining = Math.Abs(line.Qty) - _Moved.Where(it => it.Detail == line).Sum(it => it.Qty);
        // Adds a new entry instead of growing an existing one. Lines that
        // FreeReceiptRules.MovesByUnit accepts take 1 per click; other lines take their whole
        // remainder at once.
        _Moved.Add(new Moved(line,
            FreeReceiptRules.MovesByUnit(line) ? 1 : remaining));
    }

    private void MoveAll()
    {
        // ToList takes the remaining quantities before any entry is added, so the loop works from
        // one fixed snapshot.
        foreach (var rest in Remaining.ToList())
            _Moved.Add(new Moved(rest.Detail, rest.Qty));
    }

    private static decimal Part(SalesOrderDetail line, double qty)
    {
        // Gives the share of TotalDue for qty units. A TotalDue of 12.00 on Qty 3 gives 4.00 for
        // one unit, and a return line of -12.00 on Qty -3 gives -4.00. A line of Qty 0 returns its
        // whole TotalDue and avoids dividing by zero. Each share is rounded on its own to 2
        // decimals, so three single units of 10.00 show 3.33 each.
        return line.Qty == 0
            ? line.TotalDue
            : Math.Round(line.TotalDue * (decimal)(qty / Math.Abs(line.Qty)), 2);
    }

    private static string Qty(double qty)
    {
        // Shows up to three decimals and drops trailing zeros, in the current culture: 3 shows as
        // "3" and 2.5 shows as "2.5" or "2,5".
        return qty.ToString("0.###", System.Globalization.CultureInfo.CurrentCulture);
    }

    private void Download()
    {
        // Sends one request line for each pick, so a detail picked three times by unit gives three
        // lines of Qty 1. Quantities stay unsigned, and the order's archive year and month go with
        // the request.
        MudDialog.Close(DialogResult.Ok(new FreeReceiptPdfRequest
        {
            SalesOrderId = Order.SalesOrderId,
            Lines = _Moved
                .Select(it => new FreeReceiptLine { SalesOrderDetailId = it.Detail.SalesOrderDetailId, Qty = it.Qty })
                .ToList(),
            ArchiveYear = Order.ArchiveYear,
            ArchiveMonth = Order.ArchiveMonth
        }));
    }

    /// <summary>
    /// Builds the render tree by hand; each sequence number is a fixed constant within its
    /// fragment, which Blazor's diffing relies on.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", new RenderFragment(BuildTitle));
        builder.AddAttribute(2, "DialogContent", new RenderFragment(BuildContent));
        builder.AddAttribute(3, "DialogActions", new RenderFragment(BuildActions));
        builder.CloseComponent();
    }

    private void BuildTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h6);
        // The order's receipt number is passed as the format argument of the localized title.
        builder.AddAttribute(2, "ChildContent", new RenderFragment(text =>
            text.AddContent(3, L["FreeReceiptTitle", Order.DisplayNameReceiptNumber])));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Styles);
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "fr");
        builder.OpenComponent<MudPaper>(3);
        builder.AddComponentParameter(4, "Outlined", true);
        builder.AddAttribute(5, "ChildContent", new RenderFragment(BuildTicket));
        builder.CloseComponent();
        builder.OpenComponent<MudPaper>(6);
        builder.AddComponentParameter(7, "Outlined", true);
        builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildTarget));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildTicket(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fr-head");
        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Typo", Typo.subtitle2);
        builder.AddAttribute(4, "ChildContent", new RenderFragment(text =>
            text.AddContent(5, L["FreeReceiptTicket"])));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(6);
        builder.AddComponentParameter(7, "Size", Size.Small);
        builder.AddComponentParameter(8, "Variant", Variant.Text);
        // "All" is disabled once every top-level line has been fully picked.
        builder.AddComponentParameter(9, "Disabled", !Remaining.Any());
        builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MoveAll));
        builder.AddAttribute(11, "ChildContent", new RenderFragment(text =>
            text.AddContent(12, L["FreeReceiptAll"])));
        builder.CloseComponent();
        builder.CloseElement();

        foreach (var rest in Remaining)
        {
            // Each row's click handler captures this line and calls Move with it; only lines with
            // a positive remainder get a row.
            var chosen = rest.Detail;
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "fr-line");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Move(chosen)));
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "fr-qty");
            builder.AddContent(18, Qty(rest.Qty));
            builder.CloseElement();
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "fr-name");
            builder.AddContent(21, chosen.Name);
            foreach (var child in Children[chosen.SalesOrderDetailId])
            {
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "fr-child");
                builder.AddContent(24, child.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(25, "span");
            // Shows the price of the unpicked remainder, not of the full line.
            builder.AddContent(26, Currency.Format(Part(chosen, rest.Qty)));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "fr-total");
        builder.OpenElement(29, "span");
        builder.AddContent(30, L["FreeReceiptTotal"]);
        builder.CloseElement();
        builder.OpenElement(31, "span");
        // Adds up the same rounded shares shown on the rows.
        builder.AddContent(32, Currency.Format(Remaining.Sum(it => Part(it.Detail, it.Qty))));
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildTarget(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fr-head");
        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Typo", Typo.subtitle2);
        builder.AddAttribute(4, "ChildContent", new RenderFragment(text =>
            text.AddContent(5, L["FreeReceiptTarget"])));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(6);
        builder.AddComponentParameter(7, "Size", Size.Small);
        builder.AddComponentParameter(8, "Variant", Variant.Text);
        // Clearing is disabled when nothing has been picked; clicking it clears every pick and
        // restores the full remainders.
        builder.AddComponentParameter(9, "Disabled", _Moved.Count == 0);
        builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Moved.Clear()));
        builder.AddAttribute(11, "ChildContent", new RenderFragment(text =>
            text.AddContent(12, L["FreeReceiptNone"])));
        builder.CloseComponent();
        builder.CloseElement();

        // ToList gives the loop its own list to enumerate; clicking a row later removes that one
        // entry from _Moved.
        foreach (var moved in _Moved.ToList())
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "fr-line");
            // Entries are records, so Remove takes out the first entry equal to this one. Two
            // picks with the same detail and quantity cannot be told apart, so the result is the
            // same either way.
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Moved.Remove(moved)));
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "fr-qty");
            // Shows the original sign of the line again, so one unit picked from a line of Qty -2
            // shows as -1.
            builder.AddContent(18, Qty(moved.Qty * Math.Sign(moved.Detail.Qty)));
            builder.CloseElement();
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "fr-name");
            builder.AddContent(21, moved.Detail.Name);
            foreach (var child in Children[moved.Detail.SalesOrderDetailId])
            {
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "fr-child");
                builder.AddContent(24, child.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(25, "span");
            // Qty is unsigned, but TotalDue keeps its sign, so the share of a return line stays
            // negative.
            builder.AddContent(26, Currency.Format(Part(moved.Detail, moved.Qty)));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "fr-total");
        builder.OpenElement(29, "span");
        builder.AddContent(30, L["FreeReceiptTotal"]);
        builder.CloseElement();
        builder.OpenElement(31, "span");
        builder.AddContent(32, Currency.Format(_Moved.Sum(it => Part(it.Detail, it.Qty))));
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        // Cancel makes AskAsync return null.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
        builder.AddAttribute(2, "ChildContent", new RenderFragment(text =>
            text.AddContent(3, L["Cancel"])));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(4);
        builder.AddComponentParameter(5, "Variant", Variant.Filled);
        builder.AddComponentParameter(6, "Color", Color.Primary);
        builder.AddComponentParameter(7, "StartIcon", Icons.Material.Filled.PictureAsPdf);
        // Download is disabled until at least one pick exists, so the request never has an empty
        // Lines list.
        builder.AddComponentParameter(8, "Disabled", _Moved.Count == 0);
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Download));
        builder.AddAttribute(10, "ChildContent", new RenderFragment(text =>
            text.AddContent(11, L["FreeReceiptDownload"])));
        builder.CloseComponent();
    }
}
