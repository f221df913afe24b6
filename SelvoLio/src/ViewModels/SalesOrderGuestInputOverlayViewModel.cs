/*
 * Collects a number on a keypad overlay, used here as a guest count, and reports it to the caller
 * through a single callback. Digit commands edit the Expression text. The confirm, cancel,
 * custom-dialog, LIM and barcode paths each end by passing a result flag, the parsed integer and
 * the LIM choice to that callback. The SalesType code and mode decide whether the LIM option is
 * shown.
 */
using System;
using System.Threading.Tasks;
using SelvoLio.Services;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MudBlazor;

namespace SelvoLio.ViewModels
{
    public partial class SalesOrderGuestInputOverlayViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives true for confirm or false for cancel, the parsed value, and whether LIM was
        /// chosen.
        /// </summary>
        private readonly Action<bool?, int, bool> _Callback;
        private readonly CommonDialogService _ViewModelService;

        [ObservableProperty]
        private string _Title = string.Empty;

        [ObservableProperty]
        private string _Expression = string.Empty;

        /// <summary>
        /// While true, the next key press replaces the prefilled default instead of appending to
        /// it.
        /// </summary>
        [ObservableProperty]
        private bool _FirstInput = true;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSPSalesType))]
        [NotifyPropertyChangedFor(nameof(IsTERSalesType))]
        [NotifyPropertyChangedFor(nameof(IsLIMVisible))]
        private SalesType _SalesType;

        [ObservableProperty]
        private bool _IsLIMSalesTypeSelected = false;

        public ColorPalette ColorPalette { get; }

        public bool IsSPSalesType => SalesType != null && SalesType.Code == "SP";

        public bool IsTERSalesType => SalesType != null && SalesType.Code == "TER";

        /// <summary>
        /// LIM is shown only when the mode matches its code, so an SP type with TERLIM mode hides
        /// it.
        /// </summary>
        public bool IsLIMVisible => (IsSPSalesType && SalesType.SalesTypeMode == SalesTypeMode.SPLIM)
                                 || (IsTERSalesType && SalesType.SalesTypeMode == SalesTypeMode.TERLIM);

        public SalesOrderGuestInputOverlayViewModel(string title, object defaultValue, SalesType salesType, Action<bool?, int, bool> callback, CommonDialogService viewModelService, ColorPalette colorPalette = null)
        {
            _Title = title;
            // A null default converts to an empty string, so the keypad starts blank.
            _Expression = Convert.ToString(defaultValue, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            _SalesType = salesType;
            _Callback = callback;
            _ViewModelService = viewModelService;
            ColorPalette = colorPalette ?? AppPalette.Current;
        }

        /// <summary>
        /// Any scanned text is confirmed at once and the method always returns true; text that is
        /// not an integer is reported as 0.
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
            
            // On empty input a leading '.' is dropped. Afterwards only one '.' is kept, so with
            // default "2", pressing 5 then 3 gives "53".
            if (string.IsNullOrEmpty(Expression))
            {
                if (c != ".")
                {
                    Expression = c;
                }
            }
            else
            {
                if (FirstInput)
                {
                    Expression = string.Empty;
                }
                if (c != ".")
                {
                    Expression += c;
                }
                else if (!Expression.Contains('.'))
                {
                    Expression += c;
                }
                
            }

            FirstInput = false;
        }
        

        [RelayCommand]
        private void CharOK(string c)
        {
            Char(c);
            if (Expression != null && Expression.Length > 1)
            {
                // The toast is not awaited and appears only when the text has at least two
                // characters. The callback below runs either way.
                _ = _ViewModelService.ShowToastAsync(Expression + " COUVERTS", 2000); 
            }
           
            _Callback(true, GetValue(), IsLIMSalesTypeSelected);
        }
        

        [RelayCommand]
        private void Cancel()
        {
            _Callback(false, GetValue(), IsLIMSalesTypeSelected);
        }

        [RelayCommand]
        private async Task Custom()
        {
            await _ViewModelService.ShowNumberInputDialog("ENTRER NOMBRE DE COUVERTS", null, Expression, false, false, false, (dialogResult, value) => {
                // The callback fires only when the dialog is confirmed with a value. Cancelling
                // leaves Expression unchanged.
                if (dialogResult == true && value != null)
                {
                    Expression = ((int)value).ToString();
                    _Callback(true, GetValue(), IsLIMSalesTypeSelected);
                }
            });
           
        }

        [RelayCommand]
        private void Ok()
        {
            _Callback(true, GetValue(), IsLIMSalesTypeSelected);
        }

        [RelayCommand]
        private void LimOK()
        {
            // Set before the callback so it receives true. The flag then stays true for any later
            // callback from this instance.
            IsLIMSalesTypeSelected = true;
            _Callback(true, GetValue(), IsLIMSalesTypeSelected);
        }

        public int GetValue()
        {
            // Text such as "2.5" or "" fails to parse as an integer and gives 0.
            if (int.TryParse(Expression, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int result))
                return result;
            return 0;
        }
    }
}
