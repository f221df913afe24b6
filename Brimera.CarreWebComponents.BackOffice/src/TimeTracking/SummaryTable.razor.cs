/*
 * Razor component logic that takes user task summaries, an open callback, optional empty-state
 * text and a CSS class. It turns task and validation statuses into MudBlazor palette CSS
 * variables, and DotStyle wraps a color as an inline background style.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

[Authorize]
public partial class SummaryTable : ComponentBase
{
    /// <summary>
    /// Defaults to an empty array, so it is not null when the parent never sets it.
    /// </summary>
    [Parameter, EditorRequired] public IEnumerable<UserTaskSummary> Items { get; set; } = Array.Empty<UserTaskSummary>();
    [Parameter] public EventCallback<UserTaskSummary> OnOpen { get; set; }
    [Parameter] public string? EmptyText { get; set; }
    [Parameter] public string? Class { get; set; }

    /// <summary>
    /// Any status other than the four named ones gets the disabled-text color.
    /// </summary>
    internal static string StatusColor(EUserTaskStatus status) => status switch
    {
        EUserTaskStatus.Validated => "var(--mud-palette-success)",
        EUserTaskStatus.Paused => "var(--mud-palette-warning)",
        EUserTaskStatus.Cancelled => "var(--mud-palette-error)",
        EUserTaskStatus.InProgress => "var(--mud-palette-primary)",
        _ => "var(--mud-palette-text-disabled)"
    };

    /// <summary>
    /// Statuses other than Valid, ToComplete and Rejected fall back to the disabled-text color.
    /// </summary>
    internal static string ValidationColor(EUserTaskValidationStatus status) => status switch
    {
        EUserTaskValidationStatus.Valid => "var(--mud-palette-success)",
        EUserTaskValidationStatus.ToComplete => "var(--mud-palette-warning)",
        EUserTaskValidationStatus.Rejected => "var(--mud-palette-error)",
        _ => "var(--mud-palette-text-disabled)"
    };


    /// <summary>
    /// For example, DotStyle(StatusColor(EUserTaskStatus.Paused)) gives "background:
    /// var(--mud-palette-warning);".
    /// </summary>
    private static string DotStyle(string color) => $"background: {color};";
}
