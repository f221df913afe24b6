/*
 * Code-behind for a two-field date range input: each field's change handler parses the entered
 * text and reports it through its binding callback, then pulls the other date along when the range
 * would be reversed.
 */
using Microsoft.AspNetCore.Components;

namespace Brimera.Blazor.Core.Period;

public partial class DateRangePicker
{
    [Parameter]
    public DateTime? MaxDate { get; set; }

    [Parameter]
    public DateTime? StartDate { get; set; }

    [Parameter]
    public DateTime? EndDate { get; set; }

    [Parameter]
    public EventCallback<DateTime?> StartDateChanged { get; set; }

    [Parameter]
    public EventCallback<DateTime?> EndDateChanged { get; set; }

    private async Task OnStartDateChange(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        var val = e.Value?.ToString();
        if (DateTime.TryParse(val, out var date))
        {
            await StartDateChanged.InvokeAsync(date);
            // Keeps start no later than end; for example, a start of 10 March with an end of 5
            // March also moves the end to 10 March.
            if (EndDate.HasValue && EndDate < date)
            {
                await EndDateChanged.InvokeAsync(date);
            }
        }
        else
        {
            // Empty or unparseable text clears the bound date instead of keeping the previous one.
            await StartDateChanged.InvokeAsync(null);
        }
    }

    private async Task OnEndDateChange(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        var val = e.Value?.ToString();
        if (DateTime.TryParse(val, out var date))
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
