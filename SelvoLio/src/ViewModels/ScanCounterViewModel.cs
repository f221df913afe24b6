/*
 * Counts scanned barcodes into a list of items with quantities. Codes arrive either from the
 * camera through ProcessBarCode or from a keypad, where Char and BackSpaceChar build Value and
 * AddBarCode commits it. Each add, increment, decrement or removal done by these methods ends in
 * UpdateTotals, which recomputes TotalCount from the whole list. Printing first settles a printer
 * address through SelectPrinterStep, which asks the user only when no main printer IP was
 * configured. It then turns the list into ESC/POS commands and hands them to a print workflow.
 */
#nullable disable
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.BusinessServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    public partial class ScanCounterViewModel : BasePageViewModel
    {
        /// <summary>
        /// Serves both as the value shown after clearing and as the digit that Char refuses to
        /// repeat while it is the only character.
        /// </summary>
        private const string DefaultValue = "0";

        private readonly ViewModelService _ViewModelService;

        public ViewModelService ViewModelService => _ViewModelService;


        /// <summary>
        /// Read once from settings in the constructor; SelectPrinterStep prompts for an address
        /// only when this is blank, whatever SelectedPrinterIP later holds.
        /// </summary>
        public string InitialPrinterIP
        {
            get; set;
        }

        [ObservableProperty]
        private bool _OptionsVisible;

        public string SelectedPrinterIP
        {
            get;
            set;
        }

        public int SelectedPrinterPort
        {
            get;
            set;
        }

        [ObservableProperty]
        private PosComPeripheric _EscPosPrinter;

        [ObservableProperty]
        private bool _IsFirstInput;

        [ObservableProperty]
        private string _Value;

        [ObservableProperty]
        private EScanStatus _ScanMode;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsKeyboardInput))]
        [NotifyPropertyChangedFor(nameof(IsCameraInput))]
        private EScanCounterInput _ScanCounterInput;

        public bool IsKeyboardInput
        {
            get
            {
                return ScanCounterInput == EScanCounterInput.Keyboard;
            }
        }

        public bool IsCameraInput
        {
            get
            {
                return ScanCounterInput == EScanCounterInput.Camera;
            }
        }

        [ObservableProperty]
        private Dictionary<string, decimal> _BarCodes;

        [ObservableProperty]
        private int? _CurrentQuantity;

        [ObservableProperty]
        private decimal _CurrentValue;

        [ObservableProperty]
        private decimal _TotalCount;

        [ObservableProperty]
        private ScanItemModel _SelectedScanItem;

        /// <summary>
        /// Clears IsSelected on every item in ScanItems before marking the new value, so the
        /// previous selection is unmarked; a null selection leaves every item in ScanItems
        /// unmarked.
        /// </summary>
        partial void OnSelectedScanItemChanged(ScanItemModel value)
        {
            // ร  chaque selection, on remet รฉtat false pour tous
            foreach (var it in ScanItems)
            {
                it.IsSelected = false;
            }

            // et l'รฉlement sรฉlectionnรฉ passe en true
            if (value != null)
            {
                value.IsSelected = true;
            }
        }

        /// <summary>
        /// Starts in camera mode with the next keypad press treated as the first one. Both printer
        /// IP properties take the settings main printer IP, so a configured printer is used without
        /// asking.
        /// </summary>
        public ScanCounterViewModel(ViewModelService viewModelService)
        {
            _ViewModelService = viewModelService;

            _EscPosPrinter = viewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;

            _IsFirstInput = true;

            _ScanCounterInput = EScanCounterInput.Camera;

            InitialPrinterIP = viewModelService.SettingsService.MainPrinterIp;
            SelectedPrinterIP = viewModelService.SettingsService.MainPrinterIp;
            SelectedPrinterPort = viewModelService.SettingsService.MainPrinterPort;

            ScanItems = [];

            _BarCodes = [];
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        public ObservableCollection<ScanItemModel> ScanItems { get; }

        /// <summary>
        /// Rebuilds the sum instead of adjusting it, e.g. quantities 2 and 3 give 5 no matching
        /// which command changed them.
        /// </summary>
        private void UpdateTotals()
        {
            TotalCount = decimal.Zero;

            foreach (var item in ScanItems)
            {
                TotalCount += item.Quantity;
            }
        }

        [RelayCommand]
        public void AddOneQuantity(ScanItemModel item)
        {
            if (item != null)
            {
                item.Quantity++;
                UpdateTotals();
            }
        }

        [RelayCommand]
        public void RemoveOneQuantity(ScanItemModel item)
        {
            if (item != null)
            {
                // A line never drops to zero: 2 becomes 1, and a further press on 1 deletes the
                // line through RemoveLine, which also recomputes the totals.
                if (item.Quantity > 1)
                {
                    item.Quantity--;
                    UpdateTotals();
                }
                else
                {
                    RemoveLine(item);
                }
            }
        }

        [RelayCommand]
        public void RemoveLine(ScanItemModel item)
        {
            // Uses the same lock object as ProcessBarCode, so a removal and a camera scan made
            // through these two methods do not change the collection at the same time.
            lock (this)
            {
                if (item != null)
                {
                    ScanItems.Remove(item);
                    UpdateTotals();
                }
            }
        }

        /// <summary>
        /// Sorts by clearing the collection and re-adding the items in ascending barcode order,
        /// since an ObservableCollection has no in-place sort.
        /// </summary>
        private void OrderBy()
        {
            List<ScanItemModel> newElements = ScanItems.OrderBy(it => it.BarCode).ToList();

            ScanItems.Clear();

            foreach (var item in newElements)
            {
                ScanItems.Add(item);
            }
        }

        [RelayCommand]
        private void ClearValue()
        {
            // Marking the next key as first makes it replace the "0" instead of appending to it.
            Value = DefaultValue;

            IsFirstInput = true;
        }

        [RelayCommand]
        private void ShowKeyboard()
        {
            ScanCounterInput = EScanCounterInput.Keyboard;
            OptionsVisible = false;
        }

        [RelayCommand]
        public void ShowCamera()
        {
            ScanCounterInput = EScanCounterInput.Camera;
            OptionsVisible = false;
        }

        /// <summary>
        /// The first keystroke replaces the display, e.g. "0" then "5" gives "5", not "05". Later
        /// keystrokes append, except that a "0" is ignored while the value is exactly "0", so
        /// leading zeros never pile up.
        /// </summary>
        [RelayCommand]
        private void Char(string c)
        {
            if (IsFirstInput)
            {
                Value = c;

                IsFirstInput = false;

                // on return
                return;
            }

            IsFirstInput = false;

            if (c == DefaultValue && Value == DefaultValue)
            {
                // on return
                return;
            }

            Value += c;
        }

        [RelayCommand]
        private void BackSpaceChar()
        {
            IsFirstInput = false;

            // Removing the last remaining character, or pressing on an empty or blank value,
            // resets to "0" and restores first-input mode, e.g. "47" gives "4" and then "0".
            if (!string.IsNullOrWhiteSpace(Value) && Value.Length > 1)
            {
                Value = Value.Remove(Value.Length - 1, 1);
            }
            else
            {
                Value = DefaultValue;
                IsFirstInput = true;
            }
        }

        /// <summary>
        /// Keypad commit: matches lines by exact string with no length test, unlike the camera
        /// path, so any non-empty value, including "0", is counted.
        /// </summary>
        [RelayCommand]
        private void AddBarCode()
        {
            if (!string.IsNullOrEmpty(Value) && ScanItems != null)
            {
                var existingItem = ScanItems.FirstOrDefault(it => it.BarCode == Value);

                if (existingItem != null)
                {
                    existingItem.Quantity = existingItem.Quantity + 1;
                }
                else
                {
                    ScanItemModel newItem = new ScanItemModel()
                    {
                        Quantity = 1,
                        BarCode = Value,
                    };

                    ScanItems.Add(newItem);
                }

                // Value is left null rather than "0", and IsFirstInput is not reset. The next Char
                // appends to null, which in C# yields just that character, e.g. "7".
                Value = null;

                UpdateTotals();
            }
        }

        [RelayCommand]
        private void ShowOptions()
        {
            OptionsVisible = !OptionsVisible;
        }

        /// <summary>
        /// Camera entry point: a code that passes DecodeBarCode adds one to its existing line or
        /// creates a line of quantity 1. Either way that line becomes the selection and scanning is
        /// set to inactive.
        /// </summary>
        public void ProcessBarCode(string barcode)
        {
            lock (this)
            {
                string decodedBarCode = DecodeBarCode(barcode);

                if (!string.IsNullOrEmpty(decodedBarCode) && ScanItems != null)
                {
                    // Compares against the raw barcode rather than decodedBarCode; the two are
                    // equal because DecodeBarCode returns its input unchanged when it accepts it.
                    var existingItem = ScanItems.FirstOrDefault(it => it.BarCode != null && it.BarCode == barcode);

                    if (existingItem != null)
                    {
                        existingItem.Quantity = existingItem.Quantity + 1;
                        SelectedScanItem = existingItem;
                    }
                    else
                    {
                        ScanItemModel newItem = new ScanItemModel()
                        {
                            Quantity = 1,
                            BarCode = barcode,
                        };

                        ScanItems.Add(newItem);

                        SelectedScanItem = newItem;
                    }

                    UpdateTotals();

                    ScanMode = EScanStatus.Inactive;
                }
                else
                {
                    // On this path ScanMode is not changed, the list is untouched and the message
                    // shows the raw input.
                    _ViewModelService.ShowToastAsync("Code barre invalide : " + barcode, 2000, "#323232", "White", null);
                }
            }
        }

        /// <summary>
        /// Validation is only a length test: exactly 13 characters pass, so a 12-digit code returns
        /// null; there is no digit or check-digit test. Acceptance also switches scanning to
        /// inactive.
        /// </summary>
        private string DecodeBarCode(string barcode)
        {
            if (!string.IsNullOrEmpty(barcode) && barcode.Length == 13)
            {
                ScanMode = EScanStatus.Inactive;
                return barcode;
            }
            else
            {
                return null;
            }
        }

        [RelayCommand]
        private void Print()
        {
            // The printer step and the print run as a fire-and-forget task named Print, so the
            // options panel below closes at once, before any dialog or print finishes.
            FireAndForget.Forget(SelectPrinterStep(selectResult =>
            {
                if (selectResult)
                {
                    // The current date with its time part stripped is passed along with a copy of
                    // the list to build the text items.
                    DateTime printInfoValidityDateDate = DateTime.Now.Date;

                    var printCommands = TextItemsEscPosHelper.GetEscPosCmds(TextItemsHelperForApp.Default.GetTextItemsForBarCodeList(ScanItems.ToList(), printInfoValidityDateDate, false));

                    printCommands.FeedAndPartialCut();

                    // The workflow is given SelectedPrinterIP and SelectedPrinterPort as the
                    // address and port.
                    var printCommandWorkFlow = new PrintEscPosCmdsWorkFlow(_ViewModelService, this,
                        SelectedPrinterIP, SelectedPrinterPort, EscPosPrinter.PrinterType,
                        printCommands.ToString(), EscPosPrinter.USBPrinterName, false, 0, 1000);

                    printCommandWorkFlow.Run((result) =>
                    {
                        return;
                    });
                }

                return;
            }), nameof(Print));

            OptionsVisible = false;
        }

        /// <summary>
        /// With no configured main printer IP, the user is asked in a text-entry dialog prefilled
        /// with SelectedPrinterIP. Only a confirmed, non-blank entry is stored and lets printing go
        /// on, so the next print is prefilled with it. Cancel or a blank entry calls back false and
        /// nothing prints. The port stays the one from settings.
        /// </summary>
        private async Task SelectPrinterStep(Action<bool> callBack)
        {
            if (string.IsNullOrWhiteSpace(InitialPrinterIP))
            {
                await _ViewModelService.ShowEntryInputDialog("Title", "Description",
                     SelectedPrinterIP ?? string.Empty, ESystemKeyboardType.Text, (bool? dialogResult, string ip) =>
                     {
                         if (dialogResult.GetValueOrDefault() && !string.IsNullOrWhiteSpace(ip))
                         {
                             SelectedPrinterIP = ip;

                             callBack?.Invoke(true);
                         }
                         else
                         {
                             callBack?.Invoke(false);
                         }
                         return;
                     }, false);
            }
            else
            {
                callBack?.Invoke(true);
            }
        }

        [RelayCommand]
        public void LaunchScan()
        {
            // A code accepted by ProcessBarCode sets this back to inactive, so each launch ends
            // after one accepted code.
            ScanMode = EScanStatus.Active;
        }
    }
}
