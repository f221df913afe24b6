using System;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserTaskListOverlayView : ContentView
{
    #region Event Handlers

    /// <summary>
    /// A null new date is ignored here, while the end-date handler assigns e.NewDate directly.
    /// </summary>
    private void OnInitiationDateChanged(object? sender, DateChangedEventArgs e)
    {
        // Met à jour la date d'initiation de l'élément modifié
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.SelectedItem is { } item && e.NewDate is { } date)
            item.BeginDate = date;
    }

    private void OnExpectedEndDateChanged(object? sender, DateChangedEventArgs e)
    {
        // Met à jour la date finale de l'élément modifié
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.SelectedItem is { } item)
            item.EndDate = e.NewDate;
    }

    /// <summary>
    /// Plain digits are tried first; only when that fails are "Minutes" then "Minute" stripped, so
    /// "90 Minutes" parses as 90. Text that parses neither way leaves the item unchanged.
    /// </summary>
    private void OnDurationChanged(object? sender, TextChangedEventArgs e)
    {
        // Si le texte de durée est un nombre de minutes (avec ou sans le mot « Minutes »), la date finale devient la date initiale + la durée
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.SelectedItem is { } item)
        {
            // e.NewText is dereferenced without a null check, so this handler relies on the entry
            // always raising non-null text.
            if (int.TryParse(e.NewText.Trim(), out int minutes))
            {
                item.DurationString = e.NewText.Trim();
                // The end date is always measured from the current BeginDate, so changing the
                // start date later does not move the end date until the duration text changes
                // again.
                item.EndDate = item.BeginDate.AddMinutes(minutes);
            }
            else if (int.TryParse(e.NewText.Replace("Minutes", "").Replace("Minute", "").Trim(), out minutes))
            {
                item.DurationString = e.NewText.Trim();
                item.EndDate = item.BeginDate.AddMinutes(minutes);
            }
        }
    }

    private void OnBillingAmountChanged(object? sender, TextChangedEventArgs e)
    {
        // Si le texte est une valeur décimale, alors modifié CurrentAmount en conséquence
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.SelectedItem is { } item)
        {
            // Parsing uses the current culture, so the decimal separator follows the kiosk's
            // regional settings.
            if (decimal.TryParse(e.NewText, out decimal amount))
            {
                item.CurrentAmount = amount;
            }
        }
    }

    private void OnCompletionAmountChanged(object? sender, TextChangedEventArgs e)
    {
        // Si le texte est une valeur décimale, alors modifié CurrentAmount en conséquence
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.SelectedItem is { } item)
        {
            if (decimal.TryParse(e.NewText, out decimal amount))
            {
                item.CurrentAmount = amount;
            }
        }
    }

    /// <summary>
    /// Only the first selected UserTask is passed to the edit command; an empty selection does
    /// nothing.
    /// </summary>
    private void OnUserTaskViewesListSelectedItemChanged(object? sender, SelectionChangedEventArgs e)
    {
        // Passe l'élément actif dans l'edition
        if ((BindingContext as ViewModels.UserTaskListOverlayViewModel)?.ShowUserTaskEditCommand  is { } command && e.CurrentSelection.OfType<Brimera.Objects.UserTask>().FirstOrDefault() is { } selectedTask)
                command.Execute(selectedTask);
    }

    #endregion
}
