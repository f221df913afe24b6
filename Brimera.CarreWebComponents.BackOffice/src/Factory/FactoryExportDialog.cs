/*
 * Lets the user choose an export period and a set of sites in a MudBlazor dialog, then hands that
 * choice back to the caller. AskAsync opens the dialog with the stores and a starting choice as
 * parameters. OnInitialized copies that choice into private working state, which the date picker
 * and the site checklist then update through their change callbacks. Refusal is recomputed on
 * every render from the working range and decides both whether the warning shows and whether
 * confirm is enabled. Confirm closes the dialog with a new FactoryExportChoice built from the
 * working state; Cancel closes it with no data.
 */
#region Namespaces/Usings

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Factory.Resources;
using Brimera.Objects.api.DTO;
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
/// Dialog to pick the export period (max. 61 days) and the sites to export. The period refusal
/// is enforced and shown by the shared
/// <see cref="FactoryOrderExport.PeriodRefusal(System.DateTime, System.DateTime)"/>.
/// </summary>
[Authorize]
public class FactoryExportDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog and used by both buttons to close or cancel, so
    /// the component only works when shown through the dialog service.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private IStringLocalizer<FactoryText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>The building stores.</summary>
    [Parameter]
    public IReadOnlyList<UserStore> Stores { get; set; } = Array.Empty<UserStore>();

    /// <summary>The initial period and sites.</summary>
    [Parameter]
    public FactoryExportChoice Choice { get; set; } = null!;

    /// <summary>
    /// Working copy of the period; a null range, or a range with either end unset, counts as no
    /// period chosen.
    /// </summary>
    private DateRange? _Range;
    /// <summary>
    /// Working copy of the selected sites, replaced as a whole each time the checklist reports a
    /// change.
    /// </summary>
    private IReadOnlyList<string> _Sites = Array.Empty<string>();

    /// <summary>The period refusal (a loc key), if any.</summary>
    private string? Refusal => _Range?.Start is DateTime from && _Range.End is DateTime to
        ? FactoryOrderExport.PeriodRefusal(from, to) : "ExportNoPeriod";

    // Choice set through the parameter by the dialog service, not in the constructor.
#pragma warning disable MA0056 // Do not call overridable methods in constructors
    protected override void OnInitialized()
    {
        // Copies the caller's choice into working state so edits in the dialog leave Choice
        // untouched; Choice must be supplied, as AskAsync does, because it is dereferenced here.
        _Range = new DateRange(Choice.Begin, Choice.End);
        _Sites = Choice.Sites;
    }
#pragma warning restore MA0056 // Do not call overridable methods in constructors

    /// <summary>Renders the period picker, the refusal and the site checklist.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals per call site so the renderer can diff the tree;
        // they keep counting up inside the nested fragments, and the conditional alert has its own
        // range.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudDateRangePicker>(3);
            content.AddComponentParameter(4, "Label", L["ExportPeriod"].Value);
            content.AddComponentParameter(5, "PickerVariant", PickerVariant.Inline);
            content.AddComponentParameter(6, "Variant", Variant.Outlined);
            content.AddComponentParameter(7, "Margin", Margin.Dense);
            content.AddComponentParameter(8, "Class", "mb-2");
            content.AddComponentParameter(9, "DateRange", _Range);
            // Creating the callback with this as receiver re-renders the component after each
            // change, so the alert and the confirm button's Disabled state follow the new range.
            content.AddComponentParameter(10, "DateRangeChanged",
                EventCallback.Factory.Create<DateRange>(this, range => { _Range = range; }));
            content.CloseComponent();

            // Read once per render; null means the period is accepted and no alert is drawn.
            string? refusal = Refusal;
            if (refusal is not null)
            {
                content.OpenComponent<MudAlert>(11);
                content.AddComponentParameter(12, "Severity", Severity.Warning);
                content.AddComponentParameter(13, "Dense", true);
                content.AddComponentParameter(14, "Class", "mb-2");
                content.AddComponentParameter(15, "role", "status");
                // The localized refusal text receives 61 as its format argument; with no complete
                // range the key is ExportNoPeriod.
                content.AddAttribute(16, "ChildContent", (RenderFragment)(alert =>
                    alert.AddContent(17, L[refusal, 61].Value)));
                content.CloseComponent();
            }

            // The checklist gets the working selection and reports changes back, so _Sites is what
            // ends up in the result.
            content.OpenComponent<SiteChecklist>(18);
            content.AddComponentParameter(19, "Stores", Stores);
            content.AddComponentParameter(20, "Selected", _Sites);
            content.AddComponentParameter(21, "SelectedChanged",
                EventCallback.Factory.Create<IReadOnlyList<string>>(this, selected => { _Sites = selected; }));
            content.CloseComponent();
        }));
        builder.AddAttribute(22, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(23);
            actions.AddComponentParameter(24, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog!.Cancel()));
            actions.AddAttribute(25, "ChildContent", (RenderFragment)(text =>
                text.AddContent(26, L["Cancel"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(27);
            actions.AddComponentParameter(28, "Color", Color.Primary);
            actions.AddComponentParameter(29, "Variant", Variant.Filled);
            // Confirm stays disabled while Refusal is non-null, which includes any range with a
            // missing end, so the click handler below can rely on both dates being present.
            actions.AddComponentParameter(30, "Disabled", Refusal is not null);
            // Date drops any time of day, so the returned period runs from midnight of the first
            // day to midnight of the last; the sites list is passed on as is.
            actions.AddComponentParameter(31, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog!.Close(DialogResult.Ok(
                    new FactoryExportChoice(_Range!.Start!.Value.Date, _Range.End!.Value.Date, _Sites)))));
            actions.AddAttribute(32, "ChildContent", (RenderFragment)(text =>
                text.AddContent(33, L["ExportRead"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>Shows the picker; null if cancelled.</summary>
    public static async Task<FactoryExportChoice?> AskAsync(IDialogService dialogService, string title,
        IReadOnlyList<UserStore> stores, FactoryExportChoice choice)
    {
        DialogParameters<FactoryExportDialog> parameters = new()
        {
            { dialog => dialog.Stores, stores },
            { dialog => dialog.Choice, choice }
        };
        IDialogReference dialogRef = await dialogService.ShowAsync<FactoryExportDialog>(title,
            parameters, new DialogOptions
            {
                MaxWidth = MaxWidth.Large,
                FullWidth = true,
                CloseOnEscapeKey = true
            });
        // Waits until the dialog closes; a missing result, a cancelled one or data that is not a
        // FactoryExportChoice all yield null.
        DialogResult? result = await dialogRef.Result;
        return result is not null && !result.Canceled ? result.Data as FactoryExportChoice : null;
    }
}
