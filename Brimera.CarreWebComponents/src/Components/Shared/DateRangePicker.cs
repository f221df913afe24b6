/*
 * Renders two native date inputs, start and end, and reports each edit to the parent through
 * StartDateChanged and EndDateChanged, so the parent owns both dates and passes them back in as
 * parameters. Each change handler parses the input value and forwards it. If the new value would
 * invert the range, the handler also pulls the other bound along, and the end input's min
 * attribute follows the start date.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.Components.Shared;

public class DateRangePicker : ComponentBase
{
    private const string LabelStyle = "font-size: 10px; text-align: center; text-transform: uppercase; font-weight: bold; color: var(--mud-palette-text-secondary); letter-spacing: 0.05em; line-height: 1;";
    private const string InputStyle = "height: 32px; padding: 0 8px; font-size: 14px; background-color: var(--mud-palette-background-grey); border: 1px solid var(--mud-palette-divider); border-radius: 4px; color: var(--mud-palette-text-primary); outline: none; font-family: Roboto, 'Segoe UI', sans-serif;";

    [Parameter]
    public DateTime? StartDate { get; set; }

    [Parameter]
    public DateTime? EndDate { get; set; }

    [Parameter]
    public EventCallback<DateTime?> StartDateChanged { get; set; }

    [Parameter]
    public EventCallback<DateTime?> EndDateChanged { get; set; }

    /// <summary>
    /// Sequence numbers are tied to source positions so Blazor's diff can match elements between
    /// renders. They must stay constant and unique when markup is added or moved.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "display: flex; align-items: center; justify-content: center; gap: 8px; padding: 8px; background-color: var(--mud-palette-surface);");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "style", "display: flex; flex-direction: column; gap: 4px;");
        builder.AddMarkupContent(4, "<label style=\"" + LabelStyle + "\">Du</label>\r\n        ");
        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "date");
        // HTML date inputs only accept the yyyy-MM-dd form. A null StartDate gives a null value,
        // which leaves the field empty.
        builder.AddAttribute(7, "value", StartDate?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnStartDateChange));
        builder.AddAttribute(9, "style", InputStyle);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(10, "\r\n\r\n    ");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "style", "display: flex; flex-direction: column; gap: 4px;");
        builder.AddMarkupContent(13, "<label style=\"" + LabelStyle + "\">Au (inclus)</label>\r\n        ");
        builder.OpenElement(14, "input");
        builder.AddAttribute(15, "type", "date");
        builder.AddAttribute(16, "value", EndDate?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnEndDateChange));
        // Stops the browser's picker from offering end dates earlier than the current start date.
        builder.AddAttribute(18, "min", StartDate?.ToString("yyyy-MM-dd"));
        builder.AddAttribute(19, "style", InputStyle);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// A cleared input posts an empty string, which fails TryParse and is reported as null. Suppose
    /// the new start is day 10 and the current end is day 5. EndDateChanged then also receives day
    /// 10, so the range shrinks to a single day instead of inverting.
    /// </summary>
    private async Task OnStartDateChange(ChangeEventArgs e)
    {
        if (DateTime.TryParse(e.Value?.ToString(), out var date))
        {
            await StartDateChanged.InvokeAsync(date);
            if (EndDate.HasValue && EndDate < date)
            {
                await EndDateChanged.InvokeAsync(date);
            }
        }
        else
        {
            await StartDateChanged.InvokeAsync(null);
        }
    }

    /// <summary>
    /// Works like OnStartDateChange. An end earlier than the current start moves the start down to
    /// the same day, and an empty or unparsable value clears only the end.
    /// </summary>
    private async Task OnEndDateChange(ChangeEventArgs e)
    {
        if (DateTime.TryParse(e.Value?.ToString(), out var date))
        {
            await EndDateChanged.InvokeAsync(date);
            if (StartDate.HasValue && date < StartDate)
            {
                await StartDateChanged.InvokeAsync(date);
            }
        }
        else
        {
            await EndDateChanged.InvokeAsync(null);
        }
    }
}
