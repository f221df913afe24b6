/*
 * Shows the rows of a pending export as a full-screen table and reports whether the user chose to
 * download. AskAsync passes the subtitle, the rows and the unread stores as parameters and awaits
 * the dialog's result. Header cells come from S_Columns, and each row's cells are matched to those
 * columns by position, with null cells drawn as a dimmed N/A. A warning names the unread stores
 * when there are any. Download closes the dialog with an Ok result and Back cancels it; AskAsync
 * only checks whether the result was cancelled.
 */
#region Namespaces/Usings

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Factory.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using MudBlazor;

#endregion

namespace Brimera.CarreWebComponents.BackOffice.Factory;

/// <summary>
/// Preview of the file about to be generated, in a stacked table layout.
/// Download confirms the dialog; Back cancels it.
/// </summary>
[Authorize]
public class FactoryExportPreviewDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog and used by both buttons, so the component must
    /// be shown through the dialog service.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private IStringLocalizer<FactoryText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;
    /// <summary>
    /// Localization keys for the columns in display order: they name the header cells and, by
    /// index, label each body cell, so cell i of every line must belong to column i, and a line
    /// longer than this array would throw on the lookup.
    /// </summary>
    private static readonly string[] S_Columns =
    [
      "ColSite", "ColOrder", "ColLabel", "ColProductCode",
      "ColQuantity", "ColValue", "ColCustomer", "ColDate", "ColTime", "ColSettled"
    ];

    /// <summary>The translated subtitle.</summary>
    [Parameter]
    public string Subtitle { get; set; } = string.Empty;

    /// <summary>The rows to show (null cells are shown as N/A).</summary>
    [Parameter]
    public IReadOnlyList<string?[]> Lines { get; set; } = Array.Empty<string?[]>();

    /// <summary>The stores still to be read.</summary>
    [Parameter]
    public IReadOnlyList<string> Unread { get; set; } = Array.Empty<string>();

    /// <summary>Renders the subtitle, the unread warning, the rows and the actions.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(3);
            content.AddComponentParameter(4, "Typo", Typo.caption);
            content.AddComponentParameter(5, "Class", "d-block px-3 pt-1 text-uppercase");
            content.AddComponentParameter(6, "role", "status");
            content.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
                text.AddContent(8, Subtitle)));
            content.CloseComponent();

            // The alert appears only when some store is still unread; the names are joined with a
            // comma and a space, so A and B become "A, B", and that text fills the ExportUnread
            // message.
            if (Unread.Count > 0)
            {
                content.OpenComponent<MudAlert>(9);
                content.AddComponentParameter(10, "Severity", Severity.Warning);
                content.AddComponentParameter(11, "Dense", true);
                content.AddComponentParameter(12, "Class", "mx-2 my-1");
                content.AddAttribute(13, "ChildContent", (RenderFragment)(alert =>
                    alert.AddContent(14, L["ExportUnread", string.Join(", ", Unread)].Value)));
                content.CloseComponent();
            }

            content.OpenComponent<MudSimpleTable>(15);
            content.AddComponentParameter(16, "Dense", true);
            content.AddComponentParameter(17, "Hover", true);
            content.AddComponentParameter(18, "Elevation", 0);
            content.AddComponentParameter(19, "FixedHeader", true);
            // fe-table is the class the style block at the end of BuildRenderTree targets.
            content.AddComponentParameter(20, "Class", "fe-table bo-stack");
            content.AddAttribute(21, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenElement(22, "thead");
                table.OpenElement(23, "tr");
                // Header cells reuse the same sequence numbers on every pass of the loop, which
                // Blazor accepts for content emitted in a loop.
                foreach (string column in S_Columns)
                {
                    table.OpenElement(24, "th");
                    table.AddContent(25, L[column].Value);
                    table.CloseElement();
                }
                table.CloseElement();
                table.CloseElement();

                table.OpenElement(26, "tbody");
                foreach (string?[] line in Lines)
                {
                    table.OpenElement(27, "tr");
                    // Walks the line's own length rather than the column count, so a shorter line
                    // renders fewer cells and leaves the rest of that row empty.
                    for (int index = 0; index < line.Length; index++)
                    {
                        string? cell = line[index];
                        // The two branches use distinct sequence numbers, so a cell switching
                        // between a value and N/A is replaced as a different element rather than
                        // patched in place.
                        if (cell is not null)
                        {
                            table.OpenElement(28, "td");
                            // Each cell carries its column's translated header in data-label, so
                            // the header stays available on the cell itself when the table is
                            // shown stacked.
                            table.AddAttribute(29, "data-label", L[S_Columns[index]].Value);
                            table.AddContent(30, cell);
                            table.CloseElement();
                        }
                        else
                        {
                            table.OpenElement(31, "td");
                            table.AddAttribute(32, "data-label", L[S_Columns[index]].Value);
                            table.AddAttribute(33, "class", "mud-text-disabled");
                            table.AddContent(34, "N/A");
                            table.CloseElement();
                        }
                    }
                    table.CloseElement();
                }
                table.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(35, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(36);
            actions.AddComponentParameter(37, "StartIcon",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
            actions.AddComponentParameter(38, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog!.Cancel()));
            actions.AddAttribute(39, "ChildContent", (RenderFragment)(text =>
                text.AddContent(40, L["Back"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(41);
            actions.AddComponentParameter(42, "StartIcon",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>");
            actions.AddComponentParameter(43, "Color", Color.Primary);
            actions.AddComponentParameter(44, "Variant", Variant.Filled);
            // Ok(true) only marks the dialog as confirmed; AskAsync ignores the payload and looks
            // only at Canceled.
            actions.AddComponentParameter(45, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog!.Close(DialogResult.Ok(true))));
            actions.AddAttribute(46, "ChildContent", (RenderFragment)(text =>
                text.AddContent(47, L["ExportDownload"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        // Rendered after the dialog component rather than inside it, so the shared stacked-table
        // styles are present whenever the preview is.
        builder.OpenComponent<StackedTableStyles>(48);
        builder.CloseComponent();

        // Keeps cells on one line in a small font, except the third column (ColLabel in
        // S_Columns), which may wrap and is at least 200px wide.
        builder.AddMarkupContent(49, "<style>\r\n    .fe-table td, .fe-table th { font-size: 12px; white-space: nowrap; }\r\n    .fe-table td:nth-child(3) { white-space: normal; min-width: 200px; }\r\n</style>");
    }

    /// <summary>Shows the preview; true to download.</summary>
    public static async Task<bool> AskAsync(IDialogService dialogService, string title,
        string subtitle, IReadOnlyList<string?[]> lines, IReadOnlyList<string> unread)
    {
        DialogParameters<FactoryExportPreviewDialog> parameters = new()
        {
            { dialog => dialog.Subtitle, subtitle },
            { dialog => dialog.Lines, lines },
            { dialog => dialog.Unread, unread }
        };
        // FullScreen gives the wide table the whole viewport; the Escape key may also close the
        // dialog.
        IDialogReference dialogRef = await dialogService.ShowAsync<FactoryExportPreviewDialog>(title,
            parameters, new DialogOptions { FullScreen = true, CloseOnEscapeKey = true });
        DialogResult? result = await dialogRef.Result;
        // True only for a result that exists and is not cancelled; a missing result counts as
        // declining the download.
        return result is not null && !result.Canceled;
    }
}
