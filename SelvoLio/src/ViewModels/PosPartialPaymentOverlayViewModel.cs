/*
 * Runs an overlay where the cashier types an amount toward a target and then picks a payment type,
 * reporting the result once through a callback. The amount text is the shared state: each keypad
 * command rebuilds a NumericEntry from it through LoadEntry, edits it, then writes it back with
 * Store, along with the first-input flag. The constructor puts the first four usable payment types
 * on buttons and keeps the rest for OtherPayment. SelectPaymentMethod evaluates the text and
 * rounds it to two decimals. It checks the amount through a temporary PosPaymentOverlayViewModel
 * and, when required, that it covers the target, then calls Complete. Complete lets only its first
 * call through, so Cancel and a payment cannot both report.
 */
using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Numeric;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel pour l'overlay d'encaissement partiel
    /// </summary>
    public partial class PosPartialPaymentOverlayViewModel : ObservableObject
    {
        /// <summary>
        /// Called from Complete only, with success, amount and method code; when null, the overlay
        /// closes its flow without reporting anything.
        /// </summary>
        private readonly Action<bool, decimal, string> _Callback;
        [ObservableProperty]
        private string _Title = "ENCAISSEMENT PARTIEL";
        [ObservableProperty]
        private decimal _TargetAmount;
        [ObservableProperty]
        private string _AmountEntryText = string.Empty;
        [ObservableProperty]
        private PaymentType _PaymentType1;
        [ObservableProperty]
        private PaymentType _PaymentType2;
        [ObservableProperty]
        private PaymentType _PaymentType3;
        [ObservableProperty]
        private PaymentType _PaymentType4;

        // Le montant de la part ne peut pas être inférieur au montant dû : ouvert par une part
        // d'invité (IsTarget adossée). Une part libre garde le fractionnement quelconque.
        private readonly bool _RequireFullTarget;
        /// <summary>
        /// Set by the first Complete call; after that, SelectPaymentMethod and Complete return at
        /// once, so a double tap cannot report twice.
        /// </summary>
        private bool _IsCompleted;

        // Services & Config
        public ViewModelService ViewModelService { get; }
        public PosContext PosContext { get; }
        public PosAppearanceConfig PosAppearanceConfig { get; }
        public ColorPalette ColorPalette => PosAppearanceConfig?.General?.Palette ?? ColorPalette.DefaultPalette;

        /// <summary>
        /// Only mirrors TargetAmount; nothing in this class subtracts an amount already entered.
        /// </summary>
        public decimal RemainingDue => TargetAmount;

        // Auto-complete state
        private bool _IsFirstAmountInput = true;
        /// <summary>
        /// Usable types beyond the first four, e.g. six usable types leave types five and six here;
        /// empty when four or fewer exist.
        /// </summary>
        private List<PaymentType> _OtherPaymentTypes = new List<PaymentType>();

        public PosPartialPaymentOverlayViewModel(ViewModelService viewModelService, string title, decimal targetAmount, PosContext posContext, PosAppearanceConfig posAppearanceConfig, Action<bool, decimal, string> callback, bool requireFullTarget = false)
        {
            _RequireFullTarget = requireFullTarget;
            ViewModelService = viewModelService;
            Title = title;
            TargetAmount = targetAmount;
            PosContext = posContext;
            PosAppearanceConfig = posAppearanceConfig;
            _Callback = callback;
            // Writes the backing field, so no change notification is raised; a target of 12.5
            // becomes "12.50" with the current culture's decimal separator.
            _AmountEntryText = TargetAmount.ToString("F2", CultureInfo.CurrentCulture);

            // Load usable payment types and assign to buttons
            var usableTypes = ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true)
                .Where(pt => pt.Type != "ESP" && pt.Type != "CL" && pt.Type != "A FACTURER") // Exclude ESP, CL and A FACTURER
                .ToList();

            // With fewer than four usable types, the remaining PaymentType properties stay at
            // their default.
            if (usableTypes.Count > 0) PaymentType1 = usableTypes[0];
            if (usableTypes.Count > 1) PaymentType2 = usableTypes[1];
            if (usableTypes.Count > 2) PaymentType3 = usableTypes[2];
            if (usableTypes.Count > 3) PaymentType4 = usableTypes[3];

            // Store others for the OtherPayment command
            _OtherPaymentTypes = usableTypes.Skip(4).ToList();
        }

        /// <summary>
        /// The entry is rebuilt on every keypad command, so AmountEntryText is the only state kept
        /// between presses; the separator is the first character of the culture's decimal
        /// separator, and any 'x' in the text becomes '*' before loading.
        /// </summary>
        private NumericEntry LoadEntry()
        {
            var sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            var entry = new NumericEntry(ENumericEntryKind.Decimal, sep, 0, "0", 'x', true);
            if (_IsFirstAmountInput) entry.Start(AmountEntryText.Replace('x', '*')); else entry.Set(AmountEntryText.Replace('x', '*'));
            return entry;
        }

        /// <summary>
        /// Copies both the display text and the first-input flag back, keeping the next LoadEntry
        /// consistent with this edit.
        /// </summary>
        private void Store(NumericEntry entry)
        {
            AmountEntryText = entry.DisplayText;
            _IsFirstAmountInput = entry.IsFirstInput;
        }

        #region Calculator Commands

        [RelayCommand]
        private void ClearAmount()
        {
            var e = LoadEntry();
            e.Clear();
            Store(e);
        }

        [RelayCommand]
        private void Digit(string character)
        {
            var e = LoadEntry();
            e.Press(character);
            Store(e);
        }

        [RelayCommand]
        private void BackspaceAmount()
        {
            // Empty text has nothing to erase, so no entry is built.
            if (string.IsNullOrEmpty(AmountEntryText))
            {
                return;
            }
            var e = LoadEntry();
            e.Backspace();
            Store(e);
        }

        [RelayCommand]
        private void QuickAmount(string? amountStr)
        {
            // Parsed with the current culture; null or unparsable input leaves the text unchanged,
            // while "10" becomes "10.00".
            if (decimal.TryParse(amountStr, out decimal amount))
            {
                AmountEntryText = amount.ToString("F2", CultureInfo.CurrentCulture);
                _IsFirstAmountInput = false;
            }
        }

        [RelayCommand]
        private void ValidateValue()
        {
            // Rounds to the culture's currency digits, away from zero, e.g. "10/3" gives 3.33 with
            // two digits; the result has no fixed format, so 5 is written as "5".
            var res = NumericExpressionEvaluator.Evaluate(AmountEntryText);
            if (res.HasValue)
            {
                var val = res.Value;
                AmountEntryText = Math.Round(val, CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits, MidpointRounding.AwayFromZero).ToString(CultureInfo.CurrentCulture);
                _IsFirstAmountInput = false;
            }
            else
            {
                // The popup task is not awaited; the text stays as typed.
                ViewModelService.ShowPopupAsync("Expression invalide");
            }
        }

        [RelayCommand]
        private void Calculator()
        {
            // The calculator starts from the target amount rather than the current entry; the text
            // changes only when the calculator confirms with a value.
            _ = ViewModelService.ShowCalculatorOverlayAsync("SAISIR LES MONTANTS", null, initialExpression: TargetAmount.ToString(CultureInfo.CurrentCulture), (result, value) =>
            {
                if (result == true && value.HasValue)
                {
                    AmountEntryText = Math.Round((decimal)value.Value, CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits, MidpointRounding.AwayFromZero).ToString(CultureInfo.CurrentCulture);
                    _IsFirstAmountInput = false;
                }
            }, null);
        }

        [RelayCommand]
        private async Task OtherPayment()
        {
            if (_OtherPaymentTypes.Count == 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "AUTRE", AppRes.NoOtherPaymentType, null, confirmButtonText: "OK", colorPalette: ColorPalette);
                return;
            }

            var items = _OtherPaymentTypes
                .Select(it => new ChoiceItem
                {
                    Value = it.Type,
                    Name = it.Label,
                    ImageSource = it.ImageSource.ToLower(),
                    BackColor = it.BackColor,
                    ForeColor = it.ForeColor,
                    Tag = it
                })
                .ToArray();

            // An invalid expression counts as 0 here and is shown as such in the dialog title.
            decimal currentAmount = NumericExpressionEvaluator.Evaluate(AmountEntryText).GetValueOrDefault();
            // Round to 2 decimal places to match AmountPart storage and allow end-value matching
            currentAmount = Math.Round(currentAmount, 2, MidpointRounding.AwayFromZero);

            await ViewModelService.ShowOtherPaymentTypesOverlayAsync(
                $"CHOISIR UN MOYEN DE PAIEMENT\nMONTANT : {SystemConfig.FormatAmount(currentAmount)}",
                items,
                async (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice?.Value != null)
                    {
                        // The chosen type goes through the same checks as the four buttons.
                        await SelectPaymentMethod(choice.Value);
                    }
                },
                ColorPalette);
        }

        [RelayCommand]
        private void ToggleSign()
        {
            // Empty text or a plain "0" has no sign to change.
            if (string.IsNullOrEmpty(AmountEntryText) || AmountEntryText == "0")
            {
                return;
            }
            var e = LoadEntry();
            e.ToggleSign();
            Store(e);
        }

        #endregion

        #region Payment Methods

        [RelayCommand]
        private async Task SelectPaymentMethod(string method)
        {
            if (_IsCompleted) return;


            // An invalid expression becomes 0 and still goes through the checks below; 12.345
            // rounds to 12.35.
            decimal amountToPay = NumericExpressionEvaluator.Evaluate(AmountEntryText).GetValueOrDefault();
            // Round to 2 decimal places to match AmountPart storage and allow end-value matching
            amountToPay = Math.Round(amountToPay, 2, MidpointRounding.AwayFromZero);

            // Built only to run CheckPartialAmountAsync, with no callback; when that check fails,
            // the overlay stays open so the cashier can correct the amount.
            var tempTarget = new PosPaymentOverlayViewModel(ViewModelService, Title, TargetAmount, PosContext, PosAppearanceConfig, null, onAccountAllowed: false);
            if (!await tempTarget.CheckPartialAmountAsync(method, amountToPay, TargetAmount))
            {
                return;
            }

            // Fractionnement imposé : la part doit couvrir le montant dû — pas de paiement
            // partiel caché dans une part d'invite. Un montant libre du caissier reste accepté.
            if (_RequireFullTarget && !SplitAmountCalculator.CoversTarget(amountToPay, TargetAmount))
            {
                // French text is shown only for fr_FR; any other language gets English.
                bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr_FR;
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning,
                    fr ? "Montant inférieur à la part" : "Amount below the part",
                    fr
                        ? $"Ces parts valent {SystemConfig.FormatAmount(TargetAmount)} : un montant inférieur ne les solde pas. Pour encaisser moins, créer une part en MONTANT LIBRE."
                        : $"These parts total {SystemConfig.FormatAmount(TargetAmount)}: a lower amount does not settle them. To take less, create a CUSTOM AMOUNT part.",
                    null,
                    confirmButtonText: "OK",
                    colorPalette: ColorPalette);
                return;
            }

            // Valider directement le paiement en lui passant son montant
            Complete(true, amountToPay, method);
        }

        [RelayCommand]
        private void Cancel()
        {
            // Reports failure with 0 and no method; ignored if a payment already completed.
            Complete(false, 0m, null);
        }

        private void Complete(bool success, decimal amount, string method)
        {
            if (_IsCompleted) return;
            // Set before the callback runs, so a call back into this overlay from inside the
            // callback returns without reporting again.
            _IsCompleted = true;


            _Callback?.Invoke(success, amount, method);
        }

        #endregion
    }
}
