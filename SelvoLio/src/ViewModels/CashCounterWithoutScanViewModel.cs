/*
 * Keeps a cash count as denomination lines (value, quantity, total) sorted by ascending value,
 * with TotalAmount recomputed from the lines after each change. Amounts arrive either as a preset
 * denomination through OnValueSelected or as a number typed on a keypad into NumericEntry and
 * confirmed by OnNumberSelected; every keypad command ends with Sync so the bound Value and
 * IsFirstInput mirror the entry. A pending multiplier, CurrentQuantity, applies to the next amount
 * added and is then cleared. Adding a value that already has a line merges into it, and a line
 * whose quantity falls to zero or below is removed along with its barcode key. Print passes a copy
 * of the lines to a print workflow.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Blazor.Core.Numeric;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class CashCounterWithoutScanViewModel : BasePageViewModel
    {
        /// <summary>
        /// Display text treated as empty for sign toggling: OnMinusSelected does nothing while the
        /// entry shows this.
        /// </summary>
        private const string DefaultValue = "0";

        /// <summary>
        /// Keypad state; every command that changes it must call Sync afterwards, or Value and
        /// IsFirstInput go stale.
        /// </summary>
        private readonly NumericEntry _Entry;
        private readonly ViewModelService _ViewModelService;

        public CashCounterWithoutScanViewModel(ViewModelService viewModelService)
        {
            // Configurer l'entrée numérique pour les caisses
            _Entry = new NumericEntry(
                ENumericEntryKind.Integer,
                CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]
            );

            _ViewModelService = viewModelService;
            // Backing fields are assigned directly here, so no change notifications are raised
            // during construction.
            _IsFirstInput = true;
            _DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            CashItems = new ObservableCollection<CashItemModel>();
            _BarCodes = new();

            // Preset denominations from 0.01 to 500, exposed as observable properties;
            // OnValueSelected itself accepts any non-zero decimal.
            _CashInput0_01 = 0.01m;
            _CashInput0_02 = 0.02m;
            _CashInput0_05 = 0.05m;
            _CashInput0_10 = 0.10m;
            _CashInput0_20 = 0.20m;
            _CashInput0_50 = 0.50m;
            _CashInput1 = 1m;
            _CashInput2 = 2m;
            _CashInput5 = 5m;
            _CashInput10 = 10m;
            _CashInput20 = 20m;
            _CashInput50 = 50m;
            _CashInput100 = 100m;
            _CashInput200 = 200m;
            _CashInput500 = 500m;
        }

        /// <summary>
        /// Copies the entry's text and first-input flag into the observable properties the view
        /// reads.
        /// </summary>
        private void Sync()
        {
            Value = _Entry.Text;
            IsFirstInput = _Entry.IsFirstInput;
        }

        public ViewModelService ViewModelService => _ViewModelService;

        [ObservableProperty] private bool _OptionsVisible;
        [ObservableProperty] private bool _IsFirstInput;
        [ObservableProperty] private string _DecimalSeparator;
        [ObservableProperty] private string _Value;

        /// <summary>
        /// Changing the input mode also raises notifications for the three Is*Input flags derived
        /// from it.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCashInput))]
        [NotifyPropertyChangedFor(nameof(IsCalculatorInput))]
        [NotifyPropertyChangedFor(nameof(IsCameraInput))]
        private ECashCounterInput _CashCounterInput;

        public bool IsCashInput => CashCounterInput == ECashCounterInput.Cash;

        public bool IsCalculatorInput => CashCounterInput == ECashCounterInput.Calculator;

        public bool IsCameraInput => CashCounterInput == ECashCounterInput.Camera;

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// Keyed by barcode; RemoveLine drops the key of a removed line.
        /// </summary>
        [ObservableProperty] private Dictionary<string, decimal> _BarCodes;

        public ObservableCollection<CashItemModel> CashItems { get; }

        [NotifyPropertyChangedFor(nameof(QuantityPrefix))]
        [ObservableProperty] private int? _CurrentQuantity;

        /// <summary>
        /// A multiplier of 3 gives "3 ×"; with no multiplier the prefix is empty.
        /// </summary>
        public string QuantityPrefix => CurrentQuantity != null ? $"{CurrentQuantity} ×" : string.Empty;

        [ObservableProperty] private decimal _TotalAmount;

        /// <summary>
        /// Sums from scratch, so each changed line's Total must be updated before this runs.
        /// </summary>
        private void UpdateTotalAmount()
            => TotalAmount = CashItems.Sum(item => item.Total);

        [RelayCommand]
        private void OnQuantityCharSelected(string quantityChar)
        {
            // Non-digit input is ignored; digits append, so pressing 1 then 2 gives 0*10+1 = 1,
            // then 1*10+2 = 12.
            if (int.TryParse(quantityChar, out var q))
            {
                CurrentQuantity = (CurrentQuantity ?? 0) * 10 + q;
            }
        }

        [RelayCommand]
        public void AddOneQuantity(CashItemModel item)
        {
            if (item != null)
            {
                item.Quantity++;
                // Total is stored on the line, not derived, so it is recomputed before the sum
                // reads it.
                item.Total = item.Quantity * item.Value;
                UpdateTotalAmount();
            }
        }

        [RelayCommand]
        public void RemoveOneQuantity(CashItemModel item)
        {
            if (item != null)
            {
                // A line at quantity 1 is removed instead of being left at 0.
                if (item.Quantity > 1)
                {
                    item.Quantity -= 1;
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
        public void RemoveLine(CashItemModel item)
        {
            // The line and its barcode key are removed together under a lock on the view model.
            lock (this)
            {
                if (item != null)
                {
                    CashItems.Remove(item);
                    // The key is dropped only when the line carries a non-empty barcode that is
                    // present in the dictionary.
                    if (!string.IsNullOrEmpty(item.BarCode) && BarCodes.ContainsKey(item.BarCode))
                    {
                        BarCodes.Remove(item.BarCode);
                    }

                    UpdateTotalAmount();
                }
            }
        }

        [RelayCommand]
        private void OnValueSelected(decimal value)
        {
            // A zero amount adds nothing and keeps any pending multiplier.
            if (value == decimal.Zero)
                return;

            // Decimal equality ignores scale, so 0.5 and 0.50 land on the same line.
            var cashItem = CashItems.Where(it => it.Value == value).FirstOrDefault();
            if (cashItem == null)
            {
                // Without a multiplier the quantity is 1; with CurrentQuantity 4 and value 0.20
                // the line holds 4 and 0.80.
                CashItemModel newCashItem = new CashItemModel()
                {
                    Quantity = CurrentQuantity ?? 1,
                    Value = value,
                    Total = (CurrentQuantity ?? 1) * value
                };
                InsertOrdered(newCashItem);
                TotalAmount = CashItems.Sum(item => item.Total);
                CurrentQuantity = null;
                SelectedCashItem = newCashItem;
            }
            else
            {
                // A negative multiplier lowers the quantity: 3 plus -5 gives -2, and the line is
                // removed below.
                cashItem.Quantity += CurrentQuantity ?? 1;
                CurrentQuantity = null;

                if (cashItem.Quantity <= 0)
                {
                    RemoveLine(cashItem);
                    // The removed line can no longer be selected, so the selection is cleared.
                    SelectedCashItem = null;
                }
                else
                {
                    cashItem.Total = cashItem.Quantity * cashItem.Value;
                    SelectedCashItem = cashItem;
                }
            }

            UpdateTotalAmount();
        }

        [ObservableProperty] decimal _CashInput0_01;
        [ObservableProperty] decimal _CashInput0_02;
        [ObservableProperty] decimal _CashInput0_05;
        [ObservableProperty] decimal _CashInput0_10;
        [ObservableProperty] decimal _CashInput0_20;
        [ObservableProperty] decimal _CashInput0_50;
        [ObservableProperty] decimal _CashInput1;
        [ObservableProperty] decimal _CashInput2;
        [ObservableProperty] decimal _CashInput5;
        [ObservableProperty] decimal _CashInput10;
        [ObservableProperty] decimal _CashInput20;
        [ObservableProperty] decimal _CashInput50;
        [ObservableProperty] decimal _CashInput100;
        [ObservableProperty] decimal _CashInput200;
        [ObservableProperty] decimal _CashInput500;

        [ObservableProperty] private CashItemModel _SelectedCashItem;

        /// <summary>
        /// Runs after SelectedCashItem changes; it clears every line's flag first so that only the
        /// new selection stays flagged.
        /// </summary>
        partial void OnSelectedCashItemChanged(CashItemModel value)
        {
            foreach (var cashItem in CashItems)
            {
                cashItem.IsSelected = false;
            }

            if (value != null)
            {
                value.IsSelected = true;
            }
        }

        [RelayCommand]
        private void OnMinusSelected()
        {
            // An empty or "0" entry has no sign to toggle.
            if (!string.IsNullOrWhiteSpace(Value) && Value != DefaultValue)
            {
                _Entry.ToggleSign();
                Sync();
            }
        }

        [RelayCommand]
        private void SymbolXTapped()
        {
            // Only an integer entry becomes the multiplier: typing 12 then × sets CurrentQuantity
            // to 12 and clears the entry, 0 clears the multiplier, and text with a separator
            // leaves everything unchanged.
            if (int.TryParse(_Value, out int q))
            {
                CurrentQuantity = q == 0 ? null : q;
                _Entry.Clear();
                Sync();
            }
        }

        [RelayCommand]
        private void OnNumberSelected()
        {
            // Parsed with the current culture; text that does not parse, or parses to zero, leaves
            // the entry and multiplier untouched.
            if (decimal.TryParse(_Value, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal value))
            {
                if (value == decimal.Zero)
                    return;

                var cashItem = CashItems.Where(it => it.Value == value).FirstOrDefault();
                if (cashItem == null)
                {
                    CashItemModel newCashItem = new CashItemModel()
                    {
                        Quantity = CurrentQuantity ?? 1,
                        Value = value,
                        Total = (CurrentQuantity ?? 1) * value
                    };
                    InsertOrdered(newCashItem);
                    // The entry is cleared only once the amount has been accepted, so a rejected
                    // amount stays on screen.
                    _Entry.Clear();
                    Sync();
                    CurrentQuantity = null;
                    SelectedCashItem = newCashItem;
                }
                else
                {
                    cashItem.Quantity += CurrentQuantity ?? 1;
                    CurrentQuantity = null;
                    _Entry.Clear();
                    Sync();

                    // Same merge and removal rules as OnValueSelected, applied to a typed amount.
                    if (cashItem.Quantity <= 0)
                    {
                        RemoveLine(cashItem);
                        SelectedCashItem = null;
                    }
                    else
                    {
                        cashItem.Total = cashItem.Quantity * cashItem.Value;
                        SelectedCashItem = cashItem;
                    }
                }

                UpdateTotalAmount();
            }
        }

        /// <summary>
        /// Linear scan inserting before the first line whose value is not smaller: with 0.10, 1 and
        /// 5 present, 2 goes at index 2; callers merge equal values, so each value has at most one
        /// line.
        /// </summary>
        private void InsertOrdered(CashItemModel item)
        {
            int i = 0;
            // Comparaison décimale simple : plus petit montant en premier
            while (i < CashItems.Count && CashItems[i].Value < item.Value)
            {
                i++;
            }
            CashItems.Insert(i, item);
        }

        [RelayCommand]
        private void SelectCashItem(CashItemModel item) => SelectedCashItem = item;

        [RelayCommand]
        private void ClearValue()
        {
            _Entry.Clear();
            Sync();
            // Also discards the pending multiplier, unlike BackSpaceChar.
            CurrentQuantity = null;
        }

        [RelayCommand]
        private void ShowSpecialCash()
        {
            // Switching mode hides the options panel so it does not stay open over the new input.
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
        /// Every keypress goes through the entry, which decides how the character changes the text.
        /// </summary>
        [RelayCommand]
        private void Char(string c)
        {
            _Entry.Press(c);
            Sync();
        }

        [RelayCommand]
        private void BackSpaceChar()
        {
            _Entry.Backspace();
            Sync();
        }

        [RelayCommand]
        private void ShowOptions()
        {
            // Toggles rather than opens, so the same command closes the panel.
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private void Print()
        {
            OptionsVisible = false;

            // ToList hands the workflow a new list, so later additions or removals in CashItems do
            // not change it, though the line objects are shared; the completion callback ignores
            // its result.
            new PrintCashCounterWorkFlow(ViewModelService, this, CashItems.ToList())
                .Run(_ => { });
        }
    }
}
