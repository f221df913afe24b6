using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Réglages POS → APPARENCE → Types d'op. vente / Types de règlement : liste des
    /// codes que le PAD affiche, cochée, pour l'apparence courante. Côté règlement, tout
    /// cocher, c'est tous les types : on sauvegarde alors null, comportement d'origine, et
    /// une valeur saisie par la suite vient donc s'ajouter d'elle-même.
    /// </summary>
    public partial class PadTypeCodesSettingsViewModel : BaseBusinessPageViewModel
    {
        public const string SalesTypesRoute = "PadSalesTypesSettings";
        public const string PaymentTypesRoute = "PadPaymentTypesSettings";

        /// <summary>
        /// Each entry pairs the raw code, used for matching and saving, with the text shown in the
        /// list.
        /// </summary>
        public IReadOnlyList<(string Code, string Label)> Items { get; private set; } = [];
        /// <summary>
        /// Matching ignores case, so a code saved as "dir" still ticks the "DIR" row.
        /// </summary>
        public HashSet<string> Selected { get; } = new (StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the selection snapshot taken at load time; Valid compares against it to tell
        /// whether anything changed.
        /// </summary>
        private string _Baseline = string.Empty;

        public PadTypeCodesSettingsViewModel(ViewModelService viewModelService) : base(viewModelService) { }

        public bool IsPayment { get; private set; }
        public string Title => IsPayment ? Views.PosHost.PadRes.PaymentTypes : Views.PosHost.PadRes.SalesTypes;

        /// <summary>Snapshot canonique de la sélection, pour détecter les changements.</summary>
        private string Snapshot => string.Join(",", Selected.Order(StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// Must be called before the page appears, because OnAppearingAsync reads IsPayment to
        /// choose which list to load. Returns this so it can be chained.
        /// </summary>
        public PadTypeCodesSettingsViewModel For(bool isPayment)
        {
            IsPayment = isPayment;
            return this;
        }

        public override void OnAppearing() => FireAndForget.Forget(OnAppearingAsync(), nameof(OnAppearing));

        private async Task OnAppearingAsync()
        {
            base.OnAppearing();
            BusyMessage = SelvoLio.Resources.Languages.AppRes.Loading;
            IsBusy = true;
            try
            {
                var SalesTypes = ViewModelService.SalesTypeService.GetSalesTypes();
                // Chaque type → « CODE — LIBELLÉ », nom complet car c'est ce qui fait le
                // sens quand l'affichage du PAD est forcé en code seulement.
                Items = IsPayment
                    ? ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true)
                        .Where(it => it.Type != "BON CADEAU")
                        .Select(it => (it.Type, Label: it.Type + " — " + it.Label)).ToList()
                    : SalesTypes
                        .Where(it => IsConfigurableSalesType(it.Code))
                        .Select(it => (it.Code, Label: it.Code + " — " + it.Name)).ToList();

                var AppearanceConfig = await ViewModelService.PadConfigBlobService.ReadPadAppearancesConfigForEditAsync();
                if (AppearanceConfig == null)
                {
                    IsBusy = false;
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, Title,
                        Views.PosHost.PadRes.ProfilesNotLoaded, null, SelvoLio.Resources.Languages.AppRes.Ok);
                    await ViewModelService.GoBackwardAsync();
                    return;
                }
                // Saved codes that are not among the offered Items are dropped here, so they are
                // never ticked.
                var Saved = Codes(AppearanceConfig.GetAppearance(ViewModelService.PadConfigBlobService.GetCurrentAppearanceMode()));
                Selected.Clear();
                Selected.UnionWith(Items.Select(it => it.Code)
                    .Where(code => Saved.Contains(code, StringComparer.OrdinalIgnoreCase)));
                // Rien d'enregistré parmi les codes proposés → sélection par défaut.
                if (Selected.Count == 0)
                    Selected.UnionWith(IsPayment
                        ? Items.Select(it => it.Code)
                        : ViewModelService.DefaultPadSalesTypes(SalesTypes).Select(it => it.Code));
                // Taken after the defaults are applied, so opening the page and validating at once
                // writes nothing.
                _Baseline = Snapshot;
                // Raised explicitly because Items has a private setter with no change
                // notification.
                OnPropertyChanged(nameof(Items));
            }
            finally { IsBusy = false; }
        }

        /// <summary>Types d'op. vente proposés : SP, DIR, BAR, TER et V01 à V20.</summary>
        private static bool IsConfigurableSalesType(string code)
            => code == "SP" || code == "DIR" || code == "BAR" || code == "TER"
                || code.Length == 3 && code[0] == 'V' && int.TryParse(code.AsSpan(1), out int Number)
                    && Number >= 1 && Number <= 20;

        /// <summary>
        /// A null list, meaning nothing configured, is treated as empty, which triggers the default
        /// selection.
        /// </summary>
        private List<string> Codes(PadAppearanceConfig config)
            => (IsPayment ? config.PaymentTypeCodes : config.SalesTypeCodes) ?? [];

        public void Toggle(string code, bool isChecked)
        {
            // Adding a code that is already present or removing one that is absent does nothing,
            // because this is a set.
            if (isChecked) Selected.Add(code);
            else Selected.Remove(code);
        }

        [RelayCommand]
        private async Task Valid()
        {
            // Rien modifié depuis l'ouverture : on retourne sans toucher à la config
            // distante — aucune chance d'écrasement d'un changement concurrent.
            if (Snapshot == _Baseline)
            {
                await ViewModelService.GoBackwardAsync();
                return;
            }
            // An empty selection is refused only once a change has been made; leaving unchanged
            // exits earlier.
            if (Selected.Count == 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, Title,
                    Views.PosHost.PadRes.AtLeastOneType, null, SelvoLio.Resources.Languages.AppRes.Ok);
                return;
            }
            await CallApiAsync(
                () => ViewModelService.PadConfigBlobService.UpdatePadAppearancesConfigAsync(fresh =>
                {
                    // Only the current appearance's list for this page is replaced; every other
                    // field of the config passed to the callback is kept.
                    var Appearance = fresh.GetAppearance(ViewModelService.PadConfigBlobService.GetCurrentAppearanceMode());
                    // Règlements tous cochés → null, soit tous les codes, y compris ceux
                    // ajoutés plus tard en back-office.
                    var Value = !IsPayment || Selected.Count < Items.Count ? Selected.ToList() : null;
                    // Values are read when the callback runs, so a retry saves the selection as it
                    // stands at that moment.
                    if (IsPayment) Appearance.PaymentTypeCodes = Value;
                    else Appearance.SalesTypeCodes = Value;
                }),
                nameof(Valid),
                onSuccess: async _ => await ViewModelService.GoBackwardAsync(),
                onFailure: (errorMessage, error) => ConfirmRetry(SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                    errorMessage, error, false, async result => { if (result == true) await Valid(); }),
                true, SelvoLio.Resources.Languages.AppRes.Loading);
        }
    }
}
