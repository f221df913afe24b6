using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.TechnicalServices;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class TimeInputDialogModel : BaseViewModel
    {
        private readonly IDialogService _DialogService;
        private IDialogService DialogService => _DialogService;

        [ObservableProperty] LayoutOptions _VerticalOptions;
        [ObservableProperty] private int _SelectedHour;
        [ObservableProperty] private int _SelectedMinute;
        [ObservableProperty] private string _Message;
        [ObservableProperty] private int _MinuteStep;
        [ObservableProperty] private string _Title; // Indicates the Dialog title
        [ObservableProperty] private TimeSpan _SelectedTime;

        public Action<bool?, TimeSpan?> Callback { get; set; } // Select and return a time value

        public TimeInputDialogModel(IDialogService dialogService, string title, string message, TimeSpan initialValue, int minuteStep)
        {
            _DialogService = dialogService;
            _Title = title;
            _Message = message;
            // Only the hour and minute parts are kept: days and seconds are dropped, so 1.02:30:45
            // starts the dialog at 02:30.
            _SelectedHour = initialValue.Hours;
            _SelectedMinute = initialValue.Minutes;
            _MinuteStep = minuteStep;
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        }

        private void UpdateSelectedTime()
        {
            // This is always a time of day from 00:00 to 23:59, since the steppers and grids keep
            // hour and minute in range.
            SelectedTime = new TimeSpan(SelectedHour, SelectedMinute, 0);
        }

        partial void OnSelectedHourChanged(int value)
        {
            UpdateSelectedTime();
        }

        partial void OnSelectedMinuteChanged(int value)
        {
            UpdateSelectedTime();
        }

        [RelayCommand]
        private async Task Valid()
        {
            // The constructor sets the backing fields directly, so the change handlers never ran
            // and SelectedTime is still default until recomputed here.
            UpdateSelectedTime();
            await DialogService.CloseDialogAsync();
            // The dialog is closed first, so the caller's callback runs with this dialog already
            // gone.
            Callback?.Invoke(true, SelectedTime); // Return SelectedTime to the caller
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await DialogService.CloseDialogAsync();
            // The first argument is false rather than null, so the caller can tell a cancel from a
            // result that was never set.
            Callback?.Invoke(false, null); // Cancel returns null
        }

        [RelayCommand]
        public void SelectHour()
        {
            // Open a dialog listing all hours (0-23)
            var choicesHour = new List<ChoiceItem>();
            for (int i = 0; i < 24; i++)
            {
                var itemHour = new ChoiceItem();
                choicesHour.Add(itemHour);
                itemHour.Value = i.ToString();
                itemHour.Name = i.ToString("00"); // Format 00, 01, 02, ... 23
                itemHour.Tag = i;
            }

            // The open (the dialog service's choice overlay) is not awaited, and the hour changes
            // only from the callback and only on a confirmed choice.
            ((CommonDialogService)DialogService).ShowChoiceDialog(AppRes.Hour, null,
                SelectedHour.ToString(), choicesHour, 4, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice is not null && choice.Tag is not null)
                {
                    // The cast holds because Tag was set to a boxed int when the list was built.
                    SelectedHour = (int)choice.Tag;
                }
            });
        }

        [RelayCommand]
        public void SelectMinute()
        {
            // Open a dialog listing all minutes (0-59)
            var choicesMinute = new List<ChoiceItem>();
            // The loop only advances when MinuteStep is above zero; only multiples of the step are
            // offered, e.g. step 5 gives 00, 05, ..., 55.
            for (int i = 0; i < 60; i += MinuteStep)
            {
                var itemMinute = new ChoiceItem
                {
                    Value = i.ToString(),
                    Name = i.ToString("00"), // Format 00, 01, 02, ... 59
                    Tag = i
                };
                choicesMinute.Add(itemMinute);
            }

            // Adjust the number of columns based on the MinuteStep
            int columns = 1;
            // Fewer steps need fewer columns, e.g. step 5 gives 12 items in 4 columns, which is 3
            // rows.
            if (MinuteStep >= 15)
            {
                columns = 1; // For minute intervals of 15, 1 column is sufficient
            }
            else if (MinuteStep >= 10)
            {
                columns = 2; // For minute intervals of 10, 2 columns are sufficient
            }
            else if (MinuteStep >= 5)
            {
                columns = 4; // For minute intervals of 5, 4 columns are sufficient
            }
            else
            {
                columns = 5; // For smaller minute intervals, 5 columns are used
            }

            ((CommonDialogService)DialogService).ShowChoiceDialog(AppRes.Minute, null,
                SelectedMinute.ToString(), choicesMinute, columns, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice is not null && choice.Tag is not null)
                {
                    SelectedMinute = (int)choice.Tag;
                }
            });
        }

        // Method to select the next hour
        [RelayCommand]  
        private void IncrementHour()
        {
            SelectedHour = (SelectedHour >= 23) ? 0 : SelectedHour + 1; // Reset when exceeding 23
        }

        // Method to select the previous hour
        [RelayCommand]
        private void DecrementHour()
        {
            SelectedHour = (SelectedHour <= 0) ? 23 : SelectedHour - 1; // Set to 23 when below 0
        }

        // Method to select the next minute
        [RelayCommand]
        private void IncrementMinute()
        {
            int newMinute = SelectedMinute + MinuteStep;
            // Stepping past 59 goes back to 0, e.g. step 15 at minute 45 gives 60, which becomes
            // 0; the hour is left unchanged.
            SelectedMinute = (newMinute >= 60) ? 0 : newMinute; // Reset when exceeding 59
        }

        // Method to select the previous minute
        [RelayCommand]
        private void DecrementMinute()
        {
            int newMinute = SelectedMinute - MinuteStep;
            // Stepping down from below the first step wraps to the last step, e.g. step 15 at
            // minute 0 gives 45, so a step that divides 60 stays on the same grid.
            SelectedMinute = (newMinute < 0) ? 60 - MinuteStep : newMinute; // Wrap to the last step when below 0
        }
    }
}
