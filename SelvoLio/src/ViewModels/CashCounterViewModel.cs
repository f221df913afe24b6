/*
 * Counts cash by keeping a list of CashItemModel lines (quantity × value) and a running
 * TotalAmount that every edit recomputes from those lines. Amounts arrive three ways: preset
 * denomination values, a calculator that builds the Value string key by key, and scanned barcodes
 * that ProcessBarCode decodes into amounts. SymbolXTapped and OnQuantityCharSelected set a pending
 * multiplier, CurrentQuantity, which the next value entry consumes and then clears. BarCodes
 * records each scanned code so it is counted once, and RemoveLine deletes the key together with
 * its line so the two collections stay in step.
 */
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace SelvoLio.ViewModels
{
    public partial class CashCounterViewModel : BasePageViewModel
    {
        /// <summary>
        /// Used both as the calculator's reset display and as the zero digit that Char compares
        /// against typed keys.
        /// </summary>
        const string DefaultValue = "0";
        const string MinusChar = "-";
        private readonly ViewModelService _ViewModelService;
        public CashCounterViewModel(ViewModelService viewModelService)
        {
            _ViewModelService = viewModelService;
            // Taken from the current culture so that Char builds the same separator that
            // OnNumberSelected parses, since both use CultureInfo.CurrentCulture.
            _DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            CashItems = new ObservableCollection<CashItemModel>();
            _BarCodes = new Dictionary<string, decimal>();

            // Preset denominations from 0.01 to 500; they are observable properties, so they can
            // be changed after construction.
            _CashInput0_01 = 0.01M;
            _CashInput0_02 = 0.02M;
            _CashInput0_05 = 0.05M;
            _CashInput0_10 = 0.10M;
            _CashInput0_20 = 0.20M;
            _CashInput0_50 = 0.50M;
            _CashInput1 = 1M;
            _CashInput2 = 2M;
            _CashInput5 = 5M;
            _CashInput10 = 10M;
            _CashInput20 = 20M;
            _CashInput50 = 50M;
            _CashInput100 = 100M;
            _CashInput200 = 200M;
            _CashInput500 = 500M;
        }

        public ViewModelService ViewModelService => _ViewModelService;
        /// <summary>
        /// These three flags are derived from CashCounterInput, and the NotifyPropertyChangedFor
        /// attributes on that field raise their change events.
        /// </summary>
        public bool IsCashInput => CashCounterInput == ECashCounterInput.Cash;
        public bool IsCalculatorInput => CashCounterInput == ECashCounterInput.Calculator;
        public bool IsCameraInput => CashCounterInput == ECashCounterInput.Camera;


        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        public ObservableCollection<CashItemModel> CashItems { get; }
        [ObservableProperty] private bool _OptionsVisible;
        [ObservableProperty] private bool _IsFirstInput = true;
        [ObservableProperty] private string _DecimalSeparator;
        [ObservableProperty] private string _Value;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsCashInput)), NotifyPropertyChangedFor(nameof(IsCalculatorInput)), NotifyPropertyChangedFor(nameof(IsCameraInput))] private ECashCounterInput _CashCounterInput;
        [ObservableProperty] private Dictionary<string, decimal> _BarCodes;
        /// <summary>
        /// Null means no pending multiplier, and value entries then fall back to a quantity of 1.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(QuantityPrefix))] private int? _CurrentQuantity;
        [ObservableProperty] private decimal _TotalAmount;

        [ObservableProperty] private decimal _CashInput0_01;
        [ObservableProperty] private decimal _CashInput0_02;
        [ObservableProperty] private decimal _CashInput0_05;
        [ObservableProperty] private decimal _CashInput0_10;
        [ObservableProperty] private decimal _CashInput0_20;
        [ObservableProperty] private decimal _CashInput0_50;
        [ObservableProperty] private decimal _CashInput1;
        [ObservableProperty] private decimal _CashInput2;
        [ObservableProperty] private decimal _CashInput5;
        [ObservableProperty] private decimal _CashInput10;
        [ObservableProperty] private decimal _CashInput20;
        [ObservableProperty] private decimal _CashInput50;
        [ObservableProperty] private decimal _CashInput100;
        [ObservableProperty] private decimal _CashInput200;
        [ObservableProperty] private decimal _CashInput500;

        [ObservableProperty] private CashItemModel? _SelectedCashItem;

        /// <summary>
        /// Clears the flag on every line before setting it on the new selection, so at most one
        /// line in CashItems shows as selected.
        /// </summary>
        partial void OnSelectedCashItemChanged(CashItemModel? value)
        {
            foreach (CashItemModel cashItem in CashItems)
            {
                cashItem.IsSelected = false;
            }
            if (value != null)
            {
                value.IsSelected = true;
            }
        }

        /// <summary>
        /// For example, a pending quantity of 3 gives "3 ×", and null gives an empty prefix.
        /// </summary>
        public string QuantityPrefix => CurrentQuantity is int qty ? $"{qty} ×" : string.Empty;

        private void UpdateTotalAmount()
        {
            // Rebuilt from all lines rather than adjusted by a difference, so any change to
            // Quantity or Total is picked up.
            TotalAmount = CashItems.Sum(item => item.Total);
        }

        #region Count
        [RelayCommand]
        private void OnQuantityCharSelected(string quantityChar)
        {
            // Appends a digit to the pending quantity: pending 1 followed by "2" gives 12. A key
            // that is not a digit is ignored.
            if (int.TryParse(quantityChar, out int number))
            {
                CurrentQuantity = (CurrentQuantity ?? 0) * 10 + number;
            }
        }
        [RelayCommand]
        public void AddOneQuantity(CashItemModel? item)
        {
            if (item is not null)
            {
                // Total is stored on the line rather than computed from it, so it is reset here
                // after Quantity changes.
                item.Quantity++;
                item.Total = item.Quantity * item.Value;
                UpdateTotalAmount();
            }
        }
        [RelayCommand]
        public void RemoveOneQuantity(CashItemModel? item)
        {
            if (item is not null)
            {
                // A line at quantity 1 is removed instead of being left at zero.
                if (item.Quantity > 1)
                {
                    item.Quantity--;
                    item.Total = item.Quantity * item.Value;
                    UpdateTotalAmount();
                }
                else
                {
                    RemoveLine(item);
                }
            }
        }
        [RelayCommand]
        public void RemoveLine(CashItemModel? item)
        {
            // Shares its lock with ProcessBarCode, so a removal and a scan cannot change CashItems
            // and BarCodes at the same time.
            lock (this)
            {
                if (item is not null)
                {
                    CashItems.Remove(item);
                    // Dropping the key lets the same barcode be scanned and counted again after
                    // its line is removed.
                    if (!string.IsNullOrEmpty(item.BarCode))
                    {
                        if (BarCodes.ContainsKey(item.BarCode))
                        {
                            BarCodes.Remove(item.BarCode);
                        }
                    }
                    UpdateTotalAmount();
                }
            }
        }

        [RelayCommand]
        private void OnValueSelected(decimal value)
        {
            // A zero value adds nothing and leaves the pending quantity in place.
            if (value == decimal.Zero)
            {
                return;
            }
            // Lines are merged by value. For example, an existing 2 × 5 line with a pending 3
            // becomes 5 × 5, with a Total of 25.
            var existingItem = CashItems.Where(it => it.Value == value).FirstOrDefault();
            CashItemModel cashItem;
            if (existingItem == null)
            {
                cashItem = new CashItemModel()
                {
                    Quantity = CurrentQuantity ?? 1,
                    Value = value,
                    Total = (CurrentQuantity ?? 1) * value
                };

                InsertOrdered(cashItem);

                TotalAmount = CashItems.Sum(item => item.Total);
                CurrentQuantity = null;
                SelectedCashItem = cashItem;
            }
            else
            {
                existingItem.Quantity += (CurrentQuantity ?? 1);
                CurrentQuantity = null;

                // A negative pending quantity, which SymbolXTapped can set from a typed "-2", can
                // bring a 2 × 10 line to 0. The line is then removed.
                if (existingItem.Quantity <= 0)
                {
                    RemoveLine(existingItem);
                    SelectedCashItem = null;
                }
                else
                {
                    existingItem.Total = existingItem.Quantity * existingItem.Value;
                    SelectedCashItem = existingItem;
                }
                UpdateTotalAmount();
            }
        }

        [RelayCommand]
        private void OnMinusSelected()
        {
            // Toggles a leading minus sign. An empty display and the "0" display are left as they
            // are.
            if (!string.IsNullOrWhiteSpace(Value) && Value != DefaultValue)
            {
                if (Value[0] == MinusChar[0])
                {
                    Value = Value.Remove(0, 1);
                }
                else
                {
                    Value = MinusChar + Value;
                }
            }
        }
        [RelayCommand]
        private void SymbolXTapped()
        {
            // Only whole numbers become a quantity: "2.5" fails and leaves the display unchanged.
            // A typed 0 clears the pending quantity.
            if (!int.TryParse(Value, out int number))
            {
                return;
            }
            CurrentQuantity = number != 0 ? number : null;
            Value = DefaultValue;
            IsFirstInput = true;
        }
        [RelayCommand]
        private void OnNumberSelected()
        {
            // NumberStyles.Any accepts a sign, separators and spaces. Text that cannot be parsed,
            // or that parses to zero, leaves the display and the pending quantity untouched.
            if (decimal.TryParse(Value, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal value))
            {
                if (value == decimal.Zero)
                {
                    return;
                }
                var existingItem = CashItems.Where(it => it.Value == value).FirstOrDefault();

                CashItemModel cashItem;
                if (existingItem == null)
                {
                    cashItem = new CashItemModel()
                    {
                        Quantity = CurrentQuantity ?? 1,
                        Value = value,
                        Total = (CurrentQuantity ?? 1) * value,
                    };
                    InsertOrdered(cashItem);

                    Value = DefaultValue;
                    CurrentQuantity = null;
                    IsFirstInput = true;
                    SelectedCashItem = cashItem;
                }
                else
                {
                    // Same merge as OnValueSelected, but the calculator display is also reset
                    // before the quantity is checked.
                    existingItem.Quantity += (CurrentQuantity ?? 1);
                    CurrentQuantity = null;
                    Value = DefaultValue;
                    IsFirstInput = true;
                    if (existingItem.Quantity <= 0)
                    {
                        RemoveLine(existingItem);
                        SelectedCashItem = null;
                    }
                    else
                    {
                        existingItem.Total = existingItem.Quantity * existingItem.Value;
                        SelectedCashItem = existingItem;
                    }
                }
                UpdateTotalAmount();
            }
        }
        /// <summary>
        /// Linear scan to the first line whose value is not smaller than the new one. For example,
        /// inserting 10 into 1, 5, 20 gives index 2.
        /// </summary>
        private void InsertOrdered(CashItemModel item)
        {
            int insertIndex = 0;

            while (insertIndex < CashItems.Count &&
                   CashItems[insertIndex].Value < item.Value)
            {
                insertIndex++;
            }

            CashItems.Insert(insertIndex, item);
        }

        [RelayCommand]
        private void SelectCashItem(CashItemModel item)
        {
            SelectedCashItem = item;
        }

        #endregion Count
        #region Wallet
        [RelayCommand]
        private void ClearValue()
        {
            // Resets the display and discards any pending multiplier.
            Value = DefaultValue;
            CurrentQuantity = null;
            IsFirstInput = true;
        }
        [RelayCommand]
        private void ShowSpecialCash()
        {
            CashCounterInput = ECashCounterInput.Cash;
            OptionsVisible = false;
        }
        [RelayCommand]
        private void ShowCalculator()
        {
            CashCounterInput = ECashCounterInput.Calculator;
            OptionsVisible = false;
        }

        /// <summary>
        /// Unlike its sibling mode switches, this is a plain public method rather than a generated
        /// command.
        /// </summary>
        public void ShowCamera()
        {
            CashCounterInput = ECashCounterInput.Camera;
            OptionsVisible = false;
        }

        #endregion Wallet
        #region Calculator

        [RelayCommand]
        private void Char(string c)
        {
            // The first key after a reset replaces the display instead of appending to it.
            if (IsFirstInput)
            {
                // A separator pressed first is appended to the reset "0", giving for example "0,".
                // If the display already holds a separator, it starts over as "0" plus the
                // separator.
                if (c == DecimalSeparator && c != DefaultValue)
                {
                    if (!string.IsNullOrEmpty(Value) && !Value.Contains(DecimalSeparator))
                    {
                        Value += c;
                    }
                    else
                    {
                        Value = DefaultValue + DecimalSeparator;
                    }
                }
                else
                {
                    Value = c;
                }
                IsFirstInput = false;
            }
            else
            {
                IsFirstInput = false;
                // Stops repeated leading zeros: pressing "0" while the display is "0" changes
                // nothing.
                if (c == DefaultValue && Value == DefaultValue)
                {
                    return;
                }
                // A minus sign and a separator are each accepted at most once in the display.
                if (c == MinusChar && !string.IsNullOrEmpty(Value) && Value.Contains(MinusChar))
                {
                    return;
                }
                if (c == DecimalSeparator && !string.IsNullOrEmpty(Value) && Value.Contains(DecimalSeparator))
                {
                    return;
                }
                Value += c;
            }
        }
        [RelayCommand]
        private void BackSpaceChar()
        {
            // Removes the last character, for example "12" becomes "1". A display of one character
            // or less returns to "0" and to first-input mode.
            IsFirstInput = false;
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
        #endregion Calculator

        [RelayCommand]
        private void ShowOptions()
        {
            OptionsVisible = !OptionsVisible;
        }
        [RelayCommand]
        private void Print()
        {
            OptionsVisible = false;
            // The workflow receives a separate list of the current lines, so adding or removing
            // lines afterwards does not change that list.
            var workflow = new PrintCashCounterWorkFlow(ViewModelService, this, CashItems.ToList());
            workflow.Run(result =>
            {
            });
        }
        public void ProcessBarCode(string barcode)
        {
            lock (this)
            {
                // A code already in BarCodes is ignored until RemoveLine deletes it.
                if (BarCodes.ContainsKey(barcode))
                {
                    return;
                }
                decimal? value = DecodeBarCode(barcode);
                if (value is not null)
                {
                    // The key is recorded before the line is created, and RemoveLine later uses
                    // the line's BarCode to find it.
                    BarCodes.Add(barcode, value.Value);

                    int quantity = 1;
                    decimal total = quantity * value.Value;
                    var newItem = new CashItemModel { Quantity = quantity, Value = value.Value, Total = total, BarCode = barcode };
                    // Scanned lines are appended rather than placed with InsertOrdered, and are
                    // not merged, so each scan gets its own line.
                    CashItems.Add(newItem);
                    SelectedCashItem = newItem;
                    UpdateTotalAmount();
                }
                else
                {
                    // The toast task is discarded, so the lock is released without waiting for the
                    // message.
                    _ = ViewModelService.ShowToastAsync("Code barre invalide : " + barcode, 2000, "#323232", "White");
                }
            }
        }
        /// <summary>
        /// A code of exactly 13 characters yields the three characters starting at index 5, read as
        /// cents. For example, a code whose characters 5 to 7 are "250" gives 2.50. Any other
        /// length, or characters that do not parse, gives null.
        /// </summary>
        private decimal? DecodeBarCode(string barcode)
        {
            const int ExpectedLength = 13;
            const int ValueCodeLength = 3;
            const int ValueBarCodeStart = 5;
            if (!string.IsNullOrEmpty(barcode) && barcode.Length == ExpectedLength)
            {
                if (decimal.TryParse(barcode.Substring(ValueBarCodeStart, ValueCodeLength), out decimal decValue))
                {
                    return decValue / 100;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

    }
}
