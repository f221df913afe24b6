/*
 * Holds the state of an overlay where the user picks a time of day from an hour list and a minute
 * list and reports the choice through a callback. The constructor builds the minute list from a
 * step and turns the initial value into list indices. The step commands move those indices with
 * wrap-around. SelectedTime parses the strings at the current indices back into a TimeSpan, which
 * Valid passes on with true, while Cancel passes false and null.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelvoLio.ViewModels
{
    public partial class TimeInputOverlayViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives (true, time) on confirm and (false, null) on cancel; when null, both commands
        /// do nothing.
        /// </summary>
        private readonly Action<bool?, TimeSpan?> _Callback;

        [ObservableProperty]
        private string _Title;
        [ObservableProperty]
        private string _Message;
        [ObservableProperty]
        private bool _HasMessage;
        [ObservableProperty]
        private int _SelectedHourIndex;
        [ObservableProperty]
        private int _SelectedMinuteIndex;

        public ColorPalette ColorPalette { get; }

        /// <summary>
        /// Holds "00" through "23", so each index equals its hour.
        /// </summary>
        public ObservableCollection<string> Hours { get; } = new(Enumerable.Range(0, 24).Select(h => h.ToString("D2")));
        public ObservableCollection<string> Minutes { get; }

        /// <summary>
        /// Built from the displayed strings, so it always matches what the lists show; seconds are
        /// always zero.
        /// </summary>
        public TimeSpan SelectedTime => new(int.Parse(Hours[SelectedHourIndex]),
                                            int.Parse(Minutes[SelectedMinuteIndex]),
                                            0);

        public TimeInputOverlayViewModel(string title, string message, TimeSpan initialValue, int minuteStep, Action<bool?, TimeSpan?> callback, ColorPalette colorPalette = null)
        {
            _Callback = callback;

            Title = title;
            Message = message;
            HasMessage = !string.IsNullOrEmpty(message);
            ColorPalette = colorPalette ?? AppPalette.Current;

            // With a step of 15 this gives "00", "15", "30", "45".
            Minutes = new(Enumerable.Range(0, 60 / minuteStep).Select(i => (i * minuteStep).ToString("D2")));

            SelectedHourIndex = initialValue.Hours;
            // Integer division rounds down: 10:40 with step 15 selects index 2, shown as "30".
            SelectedMinuteIndex = initialValue.Minutes / minuteStep;
        }

        [RelayCommand]
        private void IncrementHour()
        {
            // Wraps from the last hour back to "00", and the decrement commands wrap the other
            // way.
            SelectedHourIndex = SelectedHourIndex >= Hours.Count - 1 ? 0 : SelectedHourIndex + 1;
        }

        [RelayCommand]
        private void DecrementHour()
        {
            SelectedHourIndex = SelectedHourIndex <= 0 ? Hours.Count - 1 : SelectedHourIndex - 1;
        }

        [RelayCommand]
        private void IncrementMinute()
        {
            SelectedMinuteIndex = SelectedMinuteIndex >= Minutes.Count - 1 ? 0 : SelectedMinuteIndex + 1;
        }

        [RelayCommand]
        private void DecrementMinute()
        {
            SelectedMinuteIndex = SelectedMinuteIndex <= 0 ? Minutes.Count - 1 : SelectedMinuteIndex - 1;
        }

        [RelayCommand]
        private void Valid()
        {
            _Callback?.Invoke(true, SelectedTime);
        }

        [RelayCommand]
        private void Cancel()
        {
            _Callback?.Invoke(false, null);
        }
    }
}
