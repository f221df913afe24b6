/*
 * Lets the user change the clocking time from the overlay. A tap resolves a week-options view
 * model for the reason options, builds a short list of dates, opens the clocking options dialog,
 * and sends the chosen values to the clocking coordinator. The overlay's view model is updated
 * only after the coordinator reports success. Each step needs a ClockingOverlayViewModel as
 * binding context and stops quietly otherwise.
 */
using System.Globalization;
using Brimera.CarreKiosk.ClockingPlugin.UI.Models;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class ClockingOverlayView : ContentView
{
    public ClockingOverlayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This is async void because it is an event handler. Every early return leaves both the
    /// coordinator and the view model unchanged.
    /// </summary>
    private async void OnClockTimeTapped(object sender, EventArgs e)
    {
        if (BindingContext is not ClockingOverlayViewModel viewModel)
            return;

        var weekOptionsViewModel = await CreateWeekOptionsViewModelAsync();
        if (weekOptionsViewModel is null)
            return;

        var reasonOptions = clockingOptionAssembler.GetClockingOptions(weekOptionsViewModel);
        var dates = CreateClockingDateSelectionItems().ToList();
        // When no item is flagged as selected, a one-item list is built for today and its single
        // item is used.
        var initialDate = dates.FirstOrDefault(item => item.IsSelected)
            ?? ClockingOptionsDialogView.CreateSelectionItems(DateTime.Today, [DateTime.Today]).Single();

        // Start mode maps to clocking in, and any other mode maps to clocking out. When the view
        // model has no time text, the current time is shown in the current culture's short date
        // and time pattern.
        var result = await dialogService.ShowClockingOptionsAsync(
            new ClockingOptionsDialogView.Options
            {
                ClockingType = viewModel.Mode == ClockingOverlayViewModel.ClockingOverlayMode.Start
                    ? ClockingOptionsDialogView.ClockingType.ClockingIn
                    : ClockingOptionsDialogView.ClockingType.ClockingOut,
                SelectedClockingTime = viewModel.ClockingTimeDisplay ?? DateTime.Now.ToString("g", CultureInfo.CurrentCulture),
                ReasonOptions = reasonOptions,
                Dates = dates,
                SelectedReasonCode = viewModel.SelectedReasonCode,
                SelectedBreakTimeMinutes = viewModel.SelectedBreakTimeMinutes,
                BreakTimeOptions = viewModel.BreakTimeOptions,
                SelectedDate = initialDate.Date
            });

        // A null result means the dialog returned no choice, so nothing is saved.
        if (result is null)
            return;

        var success = await clockingCoordinator.UpdateClockingTimeAsync(
            result.SelectedClockingTime,
            result.SelectedReason?.Code,
            result.SelectedBreakTimeMinutes,
            result.SelectedColor?.Code,
            showFeedback: true);

        if (!success)
            return;

        // These copy the applied choices into the view model only after the coordinator succeeded,
        // so the overlay never shows values that were not stored.
        viewModel.SelectedReasonCode = result.SelectedReason?.Code;
        viewModel.SelectedBreakTimeMinutes = result.SelectedBreakTimeMinutes;
        viewModel.BreakTimeOptions = result.BreakTimeOptions;
        viewModel.SelectedColorCode = result.SelectedColor?.Code;
        viewModel.ApplySelectedAuxFieldValues(result.AuxFieldValues, result.SelectedColor?.Code);
    }

    private Task<ClockingWeekOptionsViewModel?> CreateWeekOptionsViewModelAsync()
    {
        if (BindingContext is not ClockingOverlayViewModel)
            return Task.FromResult<ClockingWeekOptionsViewModel?>(null);

        var weekOptionsViewModel = Application.Current?.Handler?.MauiContext?.Services
            .GetService<ClockingWeekOptionsViewModel>();

        return Task.FromResult(weekOptionsViewModel);
    }

    /// <summary>
    /// Resolves a week-options view model and moves it to the given date. It returns null when the
    /// binding context is not a ClockingOverlayViewModel, when no service is registered, or when
    /// SetDateAsync throws.
    /// </summary>
    private async Task<ClockingWeekOptionsViewModel?> CreateWeekOptionsViewModelAsync(DateTimeOffset date)
    {
        if (BindingContext is not ClockingOverlayViewModel)
            return null;

        // The two selection fields are read before the date change and written back once it
        // completes, so they keep their earlier values.
        var currentSelectedReasonCode = selectedReasonCode;
        var currentSelectedClockingColorCode = selectedClockingColorCode;
        var weekOptionsViewModel = Application.Current?.Handler?.MauiContext?.Services
            .GetService<ClockingWeekOptionsViewModel>();
        if (weekOptionsViewModel is null)
            return null;

        try
        {
            await weekOptionsViewModel.SetDateAsync(date);

            selectedReasonCode = currentSelectedReasonCode;
            selectedClockingColorCode = currentSelectedClockingColorCode;
            return weekOptionsViewModel;
        }
        catch
        {
            return null;
        }
    }

    private IReadOnlyList<SelectableItem<DateTime>> CreateClockingDateSelectionItems()
    {
        var viewModel = BindingContext as ClockingOverlayViewModel;
        var currentDay = DateTime.Today;
        var selectedDate = viewModel?.SelectedClockingDate.Date ?? currentDay;
        // Today is listed first, then the selected date when it is a different day.
        var candidateDates = new List<DateTime> { currentDay.Date };
        if (selectedDate.Date != currentDay.Date)
            candidateDates.Add(selectedDate.Date);

        // After today and the selected date, this adds the two days before today, skipping any
        // already listed, so the list holds three or four days. With today as day 10 and day 5
        // selected, the order is 10, 5, 8, 9. With day 9 selected, it is 10, 9, 8.
        for (var offset = -2; offset <= 0; offset++)
        {
            var candidateDate = currentDay.AddDays(offset).Date;
            if (!candidateDates.Contains(candidateDate))
                candidateDates.Add(candidateDate);
        }

        return ClockingOptionsDialogView.CreateSelectionItems(selectedDate, candidateDates);
    }
}
