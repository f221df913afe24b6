/*
 * Runs a keypad overlay that builds an entry string and can offer up to five sales types,
 * reporting the outcome through one callback. The constructor seeds Expression from the default
 * value and fills fixed letter and sales-type slots. Char, BackSpace and Clear edit Expression,
 * and FirstInput lets the first key replace the seeded default. Ok, OkSalesType and ProcessBarCode
 * confirm by passing true, the text and the selected sales type to the callback. Cancel passes
 * false with nulls.
 */
using SelvoLio.Services;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Globalization;

namespace SelvoLio.ViewModels
{
    public partial class SalesOrderNameInputOverlayViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the confirmed flag, the entered text and the chosen sales type.
        /// </summary>
        private readonly Action<bool?, string, SalesType> _Callback;

        public ColorPalette ColorPalette { get; }

        public bool IsMapFirst { get; }

        [ObservableProperty]
        private string _Title = string.Empty;

        [ObservableProperty]
        private string _Expression = string.Empty;

        /// <summary>
        /// While true, the next key press in Char wipes the seeded default before appending.
        /// </summary>
        [ObservableProperty]
        private bool _FirstInput = true;

        [ObservableProperty]
        private bool _WithSalesTypes;

        [ObservableProperty]
        private int _SalesTypeCount;

        [ObservableProperty]
        private string _Letter1 = string.Empty;

        [ObservableProperty]
        private string _Letter2 = string.Empty;

        [ObservableProperty]
        private string _Letter3 = string.Empty;

        [ObservableProperty]
        private string _Letter4 = string.Empty;

        [ObservableProperty]
        private string _Letter5 = string.Empty;

        [ObservableProperty]
        private SalesType _SalesType1;

        [ObservableProperty]
        private SalesType _SalesType2;

        [ObservableProperty]
        private SalesType _SalesType3;

        [ObservableProperty]
        private SalesType _SalesType4;

        [ObservableProperty]
        private SalesType _SalesType5;

        [ObservableProperty]
        private SalesType _SelectedSalesType;

        public SalesOrderNameInputOverlayViewModel(
            string title,
            string letters,
            object defaultValue,
            SalesType[] salesTypes,
            Action<bool?, string, SalesType> callback,
            ColorPalette colorPalette = null,
            bool isMapFirst = false)
        {
            IsMapFirst = isMapFirst;
            _Title = title;
            // The invariant culture keeps the '.' separator for decimals (2.5 becomes "2.5"),
            // matching the separator that Char accepts.
            _Expression = Convert.ToString(defaultValue, CultureInfo.InvariantCulture) ?? string.Empty;
            _Callback = callback;
            // A null palette falls back to the application's current palette.
            ColorPalette = colorPalette ?? AppPalette.Current;

            if (salesTypes != null && salesTypes.Length > 0)
            {
                _WithSalesTypes = true;
                // Holds the full array length even though only five slots exist, so seven types
                // give a count of 7 with slots 1 to 5 filled.
                _SalesTypeCount = salesTypes.Length;

                if (salesTypes.Length > 0)
                {
                    _SalesType1 = salesTypes[0];
                }
                if (salesTypes.Length > 1)
                {
                    _SalesType2 = salesTypes[1];
                }
                if (salesTypes.Length > 2)
                {
                    _SalesType3 = salesTypes[2];
                }
                if (salesTypes.Length > 3)
                {
                    _SalesType4 = salesTypes[3];
                }
                if (salesTypes.Length > 4)
                {
                    _SalesType5 = salesTypes[4];
                }
            }
            else
            {
                _WithSalesTypes = false;
                _SalesTypeCount = 0;
            }

            var source = letters;
            if (string.IsNullOrEmpty(source))
            {
                // Empty or null letters fall back to a four-character default, which leaves
                // Letter5 empty.
                source = "Tabc";
            }
            _Letter1 = source.Length > 0 ? source[0].ToString() : string.Empty;
            _Letter2 = source.Length > 1 ? source[1].ToString() : string.Empty;
            _Letter3 = source.Length > 2 ? source[2].ToString() : string.Empty;
            _Letter4 = source.Length > 3 ? source[3].ToString() : string.Empty;
            _Letter5 = source.Length > 4 ? source[4].ToString() : string.Empty;
        }

        /// <summary>
        /// Replaces any typed text with the scanned code and confirms at once with whatever sales
        /// type is currently selected. The return value is true in every case.
        /// </summary>
        public bool? ProcessBarCode(string barCode)
        {
            Expression = barCode;
            Ok();
            return true;
        }

        [RelayCommand]
        private void Char(string c)
        {
            // A leading "." on an empty entry is dropped, so the entry never starts with the
            // separator here.
            if (string.IsNullOrEmpty(Expression))
            {
                if (c != ".")
                {
                    Expression = c;
                }
            }
            else
            {
                // With a default of "12", the first press of "5" clears it and yields "5". A later
                // "." gives "5.", and a second "." is ignored.
                if (FirstInput)
                {
                    Expression = string.Empty;
                }

                if (c != ".")
                {
                    Expression += c;
                }
                else
                {
                    if (!Expression.Contains('.'))
                    {
                        Expression += c;
                    }
                }
            }

            FirstInput = false;
        }

        [RelayCommand]
        private void BackSpace()
        {
            if (!string.IsNullOrEmpty(Expression))
            {
                // Removes the last character. Clearing FirstInput means that later keys append to
                // what remains.
                Expression = Expression[..^1];
            }

            FirstInput = false;
        }

        [RelayCommand]
        private void Clear()
        {
            Expression = string.Empty;
            // Leaves FirstInput false so the next key starts a fresh entry without a second wipe.
            FirstInput = false;
        }

        [RelayCommand]
        private void Ok()
        {
            // SelectedSalesType keeps its default unless OkSalesType has set it.
            _Callback(true, Expression, SelectedSalesType);
        }

        [RelayCommand]
        private void Cancel()
        {
            _Callback(false, null, null);
        }

        [RelayCommand]
        private void OkSalesType(SalesType selectedSalesType)
        {
            // Setting the property raises change notification before the callback runs.
            SelectedSalesType = selectedSalesType;
            _Callback(true, Expression, SelectedSalesType);
        }
    }
}
