using System;
using System.Globalization;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

/// <summary>
/// What a cashier enters when a customer's order is taken: a scheduled moment, an
/// information line and a comment. The scheduled moment is a date and a time.
/// </summary>
public sealed record CustomerOrderInput(DateTime PlanificationDate, string Information, string Comment);

/// <summary>
/// The message boxes a customer order is dated, labelled and commented from.
/// </summary>
public static class CustomerOrderInputs
{
    /// <summary>
    /// Asks the scheduled date, then its time, then the information line and the
    /// comment. Returns null on any cancel.
    /// </summary>
    public static async Task<CustomerOrderInput?> AskAsync(ViewModelService viewModelService, string title,
        SalesOrder order, bool informationRequired)
    {
        // The prompts, error texts and date pattern below follow this; any other language gets the
        // English month-first pattern.
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        var initialDate = order.PlanificationDate ?? DateTime.Now;
        // Parsing uses the invariant culture, so the slashes are literal and "31/12/2024" is read
        // only with the French pattern.
        var format = french ? "dd/MM/yyyy" : "MM/dd/yyyy";

        // Assigned only on the path that breaks out of the loop, so it is always set when the loop
        // ends.
        DateTime planification;
        // Repeats until a parsable date or a cancel; a bad entry shows an error and asks again,
        // starting from the initial date.
        while (true)
        {
            var date = await viewModelService.AskTextAsync(
                french ? "Date prévue (jj/mm/aaaa)" : "Scheduled date (mm/dd/yyyy)",
                initialDate.ToString(format, CultureInfo.InvariantCulture));
            if (date == null)
            {
                return null;
            }

            // Trimmed so stray spaces around a typed date do not fail the exact match.
            if (DateTime.TryParseExact(date.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
            {
                // The time dialog reports through a callback; this turns it into an awaitable
                // result, and continuations run off the callback's own stack.
                var time = new TaskCompletionSource<TimeSpan?>(TaskCreationOptions.RunContinuationsAsynchronously);
                await viewModelService.ShowTimeInputDialog(french ? "Heure prévue" : "Scheduled time",
                    null,
                    initialDate.TimeOfDay,
                    1, // every minute of the 24 hours
                    (accepted, selected) => time.TrySetResult(accepted == true ? selected : null));
                var chosenTime = await time.Task;
                if (chosenTime == null)
                {
                    return null;
                }

                // Only the day of the typed date is kept and the chosen time replaces its clock:
                // 12/03 plus 14:30 gives 12/03 at 14:30.
                planification = parsed.Date + chosenTime.Value;
                break;
            }

            await viewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                french ? "Saisir une date au format jj/mm/aaaa." : "Enter a date in mm/dd/yyyy format.");
        }

        string information;
        while (true)
        {
            var value = await viewModelService.AskTextAsync(
                french ? "Information commande" : "Order information",
                order.Information ?? string.Empty);
            if (value == null)
            {
                return null;
            }

            // When information is not required an empty or blank line is accepted as typed.
            if (!informationRequired || !string.IsNullOrWhiteSpace(value))
            {
                information = value;
                break;
            }

            await viewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                french ? "L'information de la commande est obligatoire sans client." : "The order information is required without a customer.");
        }

        var comment = await viewModelService.AskTextAsync(
            french ? "Commentaire client" : "Customer comment",
            order.CustomerComment ?? string.Empty);
        // Cancelling the comment drops everything entered so far, like the earlier cancels.
        return comment == null ? null : new CustomerOrderInput(planification, information, comment);
    }
}
