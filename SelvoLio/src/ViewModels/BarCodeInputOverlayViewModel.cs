using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel for the custom numpad input overlay.
    /// </summary>
    public partial class BarCodeInputOverlayViewModel : BaseViewModel
    {
        /// <summary>
        /// The current palette driving the theme of this view.
        /// </summary>
        public ColorPalette ColorPalette { get; }

        /// <summary>
        /// The callback invoked when the user closes the overlay.
        /// </summary>
        private readonly Action<bool?, string> _Callback;

        /// <summary>
        /// The title of the input dialog.
        /// </summary>
        [ObservableProperty]
        public partial string Title { get; set; }

        /// <summary>
        /// The current input value.
        /// </summary>
        [ObservableProperty]
        public partial string Value { get; set; } = string.Empty;

        /// <summary>
        /// Whether the next character typed should replace the entire value
        /// rather than be appended to it.
        /// This is true when the value was pre-filled with existing content.
        /// </summary>
        [ObservableProperty]
        public partial bool FirstInput { get; set; } = true;

        public BarCodeInputOverlayViewModel(string title, string defaultValue, Action<bool?, string> callback, ColorPalette? colorPalette = null)
        {
            Title    = title;
            // A null default is stored as empty, so later code can read Value without null checks.
            Value    = defaultValue ?? string.Empty;
            FirstInput = true;
            _Callback  = callback;
            ColorPalette = colorPalette ?? AppPalette.Current;
        }

        public void ProcessBarCode(string barCode)
        {
            // Only digits are kept from the scan, so "12-34 5" becomes "12345"; the next key press
            // then appends instead of replacing.
            Value = new string(barCode.Where(char.IsDigit).ToArray());
            FirstInput = false;
        }

        /// <summary>
        /// Called when the user presses a digit or a decimal separator key.
        /// </summary>
        [RelayCommand]
        private void Char(string c)
        {
            if (String.IsNullOrEmpty(Value))
            {
                // A leading decimal separator is ignored on an empty value, so input never starts
                // with ".".
                if (c != ".")
                    Value = c;
            }
            else
            {
                // The first key after a pre-filled value replaces it, so "42" followed by "7"
                // gives "7"; typing "." first gives ".".
                if (FirstInput)
                    Value = string.Empty;

                if (c != ".")
                    Value += c;
                else
                {
                    // Only one decimal separator is allowed; further presses are ignored.
                    if (!Value.Contains('.'))
                        Value += c;
                }
            }
            FirstInput = false;
        }

        /// <summary>
        /// Clears the entire input.
        /// </summary>
        [RelayCommand]
        private void Clear()
        {
            Value = string.Empty;
            FirstInput = false;
        }

        /// <summary>
        /// Removes the last character from the input.
        /// </summary>
        [RelayCommand]
        private void BackSpace()
        {
            // Backspace on an empty value does nothing; otherwise it drops the last character.
            if (!String.IsNullOrEmpty(Value))
                Value = Value[..^1];

            FirstInput = false;
        }

        /// <summary>
        /// Validates the input and closes the overlay returning the entered value.
        /// </summary>
        [RelayCommand]
        private void Ok()
        {
            _Callback.Invoke(true, Value);
        }

        /// <summary>
        /// Closes the overlay without returning any value.
        /// </summary>
        [RelayCommand]
        private void Cancel()
        {
            // Cancel passes false with a null value, while Ok passes true with the current value,
            // which may be empty.
            _Callback.Invoke(false, null);
        }
    }
}
