using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Brimera.Objects.Models;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Represents the view model for a date input control overlay that allows users to select a day, month, and year
    /// through increment and decrement commands, as well as confirm or cancel their selection.
    /// This view model is typically used in scenarios where date selection is required, such as forms, calendars, or
    /// booking interfaces.
    /// Implements property-change notification and supports commands for user interaction.
    /// </summary>
    /// <remarks>
    /// All public properties of this view model raise property-changed notifications when their values change,
    /// enabling data binding in UI frameworks.
    /// The view model is not thread-safe and should be accessed from the UI thread.
    /// </remarks>
    public partial class DateInputOverlayViewModel : BaseViewModel
    {


        #region FIELDS ---------------------------------------------------

        /// <summary>
        /// This receives (true, date) on confirm and (false, null) on cancel.
        /// </summary>
        private readonly Action<bool?, DateTime?> _Callback;
        private bool _Initializing;


        #endregion FIELDS

        #region PROPERTIES: UI / THEME -----------------------------------

        /// <summary>
        /// Operation label (reussite, confirmation, échec, information,...)
        /// </summary>
        [ObservableProperty] public partial string Title { get; set; }
        /// <summary>
        /// Detailed message
        /// </summary>
        [ObservableProperty] public partial string Message { get; set; }
        /// <summary>
        /// Indicates whether the message is present
        /// </summary>
        [ObservableProperty] public partial bool HasMessage { get; set; }


        /// <summary>
        /// Gets the color palette that defines the color scheme for the current context.
        /// </summary>
        public ColorPalette ColorPalette { get; }

        #endregion PROPERTIES: UI / THEME

        #region OBSERVABLES

        public ObservableCollection<string> Months { get; }
        public ObservableCollection<int> Years { get; }
        [ObservableProperty]
        public partial ObservableCollection<int> Days { get; set; }


        [ObservableProperty]
        public partial int SelectedDayIndex { get; set; }
        [ObservableProperty]
        public partial int SelectedMonthIndex { get; set; }
        [ObservableProperty]
        public partial int SelectedYearIndex { get; set; }

        /// <summary>
        /// The day is clamped to the month's length. For example, day index 30 (the 31st) with
        /// February 2023 gives 28 February, and the month index is 0-based while DateTime months
        /// start at 1.
        /// </summary>
        public DateTime SelectedDate => new DateTime(Years[SelectedYearIndex], SelectedMonthIndex + 1, Math.Min(SelectedDayIndex + 1, DateTime.DaysInMonth(Years[SelectedYearIndex], SelectedMonthIndex + 1)));

        #endregion OBSERVABLES

        public DateInputOverlayViewModel(
            string title,
            string message,
            DateTime initialValue,
            Action<bool?, DateTime?> callback,
            ColorPalette colorPalette = null)
        {
            // MonthNames holds 13 entries, so only the first 12 are kept. The first letter is
            // raised to upper case because some cultures write month names in lower case.
            Months = new ObservableCollection<string>(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Take(12).Select(m => char.ToUpper(m[0]) + m.Substring(1)));
            var today = DateTime.Now;
            // This covers 100 years, from 50 before the current year to 49 after it. For 2025 that
            // is 1975 to 2074, so index 50 is always the current year.
            Years = new ObservableCollection<int>(Enumerable.Range(today.Year - 50, 100));
            Days = new ObservableCollection<int>();
            _Callback = callback;

            Title = title;
            Message = message;
            HasMessage = !string.IsNullOrEmpty(message);

            ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;

            // RefreshDays is held off here because the month is set before the year index. It runs
            // once below, after both are in place.
            _Initializing = true;
            SelectedMonthIndex = initialValue.Month - 1;
            var yearIndex = Years.IndexOf(initialValue.Year);
            // If the year falls outside the range, the current year is used, while the month and
            // day still come from initialValue.
            SelectedYearIndex = yearIndex >= 0 ? yearIndex : 50;
            _Initializing = false;

            // Days starts empty, so this call always fills it. The day index can only be set after
            // the list holds its entries.
            RefreshDays();
            SelectedDayIndex = initialValue.Day - 1;
        }


        #region Helpers 
        private void RefreshDays()
        {
            int year = Years[SelectedYearIndex];
            int month = SelectedMonthIndex + 1;
            int daysCount = DateTime.DaysInMonth(year, month);

            // When the new month has the same number of days, the list and the selected day are
            // left as they are.
            if (Days.Count == daysCount) return;

            // The index is read before the list is cleared, so the value restored below is the one
            // held before the rebuild.
            int previousIndex = SelectedDayIndex;

            Days.Clear();
            for (int i = 1; i <= daysCount; i++)
            {
                Days.Add(i);
            }

            if (SelectedDayIndex >= daysCount)
                SelectedDayIndex = daysCount - 1;
            // The selection is kept where it fits, otherwise it moves to the last day. For
            // example, the 31st of March (index 30) becomes the 30th of April (index 29).
            SelectedDayIndex = Math.Min(previousIndex, daysCount - 1);
        }

        #endregion Helpers

        #region Commands 

        /// <summary>
        /// Increments the selected day by one, stopping at the last available day.
        /// </summary>
        [RelayCommand]
        private void IncrementDay()
        {
            if (SelectedDayIndex < Days.Count - 1)
                SelectedDayIndex++;
        }
        /// <summary>
        /// Decrements the currently selected day by one, moving to the previous day in the collection if possible.
        /// </summary>
        /// <remarks>
        /// If the first day is already selected, the selection remains unchanged.
        /// </remarks>
        [RelayCommand]
        private void DecrementDay()
        {
            if (SelectedDayIndex > 0)
                SelectedDayIndex--;
        }

        /// <summary>
        /// Advances the selected month to the next available month in the collection.
        /// </summary>
        /// <remarks>
        /// If the currently selected month is the last in the list, the selection remains unchanged.
        /// </remarks>
        [RelayCommand]
        private void IncrementMonth()
        {
            // Months do not wrap into the next year. The change handler rebuilds Days for the new
            // month.
            if (SelectedMonthIndex < Months.Count - 1)
                SelectedMonthIndex++;
        }
        /// <summary>
        /// Selects the previous month in the months list if one exists before the currently selected month.
        /// </summary>
        [RelayCommand]
        private void DecrementMonth()
        {
            if (SelectedMonthIndex > 0)
                SelectedMonthIndex--;
        }

        /// <summary>
        /// Advances the selected year to the next value in the list if not already at the last entry.
        /// </summary>
        [RelayCommand]
        private void IncrementYear()
        {
            if (SelectedYearIndex < Years.Count - 1)
                SelectedYearIndex++;
        }
        /// <summary>
        /// Selects the previous year in the list if one exists before the currently selected index.
        /// </summary>
        [RelayCommand]
        private void DecrementYear()
        {
            if (SelectedYearIndex > 0)
                SelectedYearIndex--;
        }

        /// <summary>
        /// Invokes the callback indicating a successful operation with the currently selected date.
        /// </summary>
        /// <remarks>
        /// Use this method to confirm a selection or action, passing the selected date to the
        /// callback. This is typically used in UI scenarios where a date must be chosen and confirmed by the user.
        /// </remarks>
        [RelayCommand]
        private void Valid()
        {
            _Callback.Invoke(true, SelectedDate);
        }
        /// <summary>
        /// Closes the overlay without returning a date to the caller.
        /// </summary>
        /// <remarks>
        /// Use this method to dismiss the overlay without indicating a value has been selected. The
        /// callback receives false and a null date, indicating cancellation.
        /// </remarks>
        [RelayCommand]
        private void Cancel()
        {
            _Callback.Invoke(false, null);
        }

        partial void OnSelectedMonthIndexChanged(int value)
        {
            if (!_Initializing) RefreshDays();
        }
        /// <summary>
        /// A change of year alone can change February between 28 and 29 days.
        /// </summary>
        partial void OnSelectedYearIndexChanged(int value)
        {
            if (!_Initializing) RefreshDays();
        }

        #endregion
    }
}
