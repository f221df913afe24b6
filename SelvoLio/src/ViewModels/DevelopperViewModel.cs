/*
 * Backs a developer page that lists test entries, each of which opens a dialog, overlay,
 * diagnostic or screen, and lets the user filter them with family chips. Loaded rebuilds the whole
 * catalogue: the names are sorted, a family is taken from the text before the '·' in each name,
 * and the chip list always starts with « Tout ». SelectFamily marks the chosen chip and replaces
 * FilteredApplicationObjects with the matching entries. Entries that open the Blazor host first
 * set flags and a return route on the shared BlazorHostSession and then navigate, so those steps
 * must run in that order. Several dialog helpers chain callbacks: one dialog's confirmed result
 * feeds the next dialog after a one-second wait.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.TechnicalServices;
using Brimera.Infrastructure;
using Brimera.Objects.Services;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels
{
    public partial class DevelopperViewModel(
        ViewModelService viewModelService,
        IApiRequestProvider apiRequestProvider,
        BlazorHostSession blazorHostSession,
        HubPairingService hubPairingService,
        SalesDocumentStore salesDocumentStore,
        HubSalesQueue hubSalesQueue) : BaseBusinessPageViewModel(viewModelService)
    {
        /// <summary>
        /// The primary-constructor parameters are kept in readonly fields so that the action
        /// lambdas built in BuildApplicationObjects and the Blazor helpers reach the same session,
        /// pairing, store and queue instances for the life of the view model.
        /// </summary>
        private readonly IApiRequestProvider _ApiRequestProvider = apiRequestProvider;
        private readonly BlazorHostSession _BlazorHostSession = blazorHostSession;
        private readonly HubPairingService _HubPairingService = hubPairingService;
        private readonly SalesDocumentStore _SalesDocumentStore = salesDocumentStore;
        private readonly HubSalesQueue _HubSalesQueue = hubSalesQueue;
        /// <summary>
        /// Read only by SendMessageByApi, which passes the provider into the workflow.
        /// </summary>
        private IApiRequestProvider ApiRequestProvider => _ApiRequestProvider;

        /// <summary>« Tout » is a filter, not a real family: no prefix, it matches the whole unfiltered list.</summary>
        private const string AllFamilies = "Tout";

        /// <summary>
        /// Master list of every entry, already sorted by name. BuildApplicationObjects replaces it
        /// on each load, and SelectFamily only reads it, so the filtered collection is always
        /// derived from it and never edited in its place.
        /// </summary>
        private List<ApplicationObject> _AllApplicationObjects = [];

        /// <summary>
        /// The toolkit-generated FilteredApplicationObjects property raises change notification
        /// when it is assigned. SelectFamily therefore swaps in a whole new collection instead of
        /// adding or removing items.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _FilteredApplicationObjects = [];

        /// <summary>
        /// After BuildApplicationObjects, element 0 is always the « Tout » chip, followed by the
        /// real families in culture order.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DevelopperFamily> _Families = [];

        /// <summary>
        /// Health line: pad layout, Hub pairing, sales queue state and document purge state,
        /// so operators see the kiosk's state from one place.
        /// </summary>
        private string SalesDiagnostic =>
            $"{PadLayout.Diagnostic} · Hub : {(_HubPairingService.IsPaired ? "appairé à " + _HubPairingService.StoreName : "non appairé")} · File : {_HubSalesQueue.Diagnostic} · Documents : {_SalesDocumentStore.PurgeDiagnostic}";

        // « Famille · Objet » naming convention. The prefix drives one chip per family;
        // an unprefixed entry only matches « Tout ».
        private static string FamilyOf(ApplicationObject applicationObject)
        {
            // Only a '·' at index 1 or later counts as a separator. For example, "Dialog · Heure"
            // yields "Dialog" after Trim, and "Popup" (index -1) yields « Tout ». A name that
            // starts with '·' (index 0) also falls back to « Tout », because the prefix would be
            // empty.
            int separator = applicationObject.Name.IndexOf('·');
            return separator > 0 ? applicationObject.Name[..separator].Trim() : AllFamilies;
        }

        /// <summary>
        /// Generates SelectFamilyCommand, whose parameter is the tapped chip.
        /// BuildApplicationObjects also calls the method directly to apply the initial « Tout »
        /// filter.
        /// </summary>
        [RelayCommand]
        private void SelectFamily(DevelopperFamily family)
        {
            // Selection is decided by reference, not by name, so exactly the passed instance is
            // highlighted and every other chip is cleared. A separate DevelopperFamily object with
            // the same name would not be marked.
            foreach (DevelopperFamily chip in Families)
            {
                chip.IsSelected = ReferenceEquals(chip, family);
            }

            // « Tout » takes the master list as it is, and ObservableCollection copies it into the
            // new collection. Any other name builds a fresh list through FamilyOf, and Where keeps
            // the sorted order. Unprefixed entries such as "Popup" show up only under « Tout »,
            // because FamilyOf maps them to a name that is never offered as a real chip.
            List<ApplicationObject> filtered = family.Name == AllFamilies
                ? _AllApplicationObjects
                : [.. _AllApplicationObjects.Where(o => FamilyOf(o) == family.Name)];
            FilteredApplicationObjects = new ObservableCollection<ApplicationObject>(filtered);
        }

        public override void Loaded()
        {
            // Base loading runs first, then the catalogue is rebuilt. Because every Loaded call
            // replaces the entries, the chips and the filter, coming back to the page resets the
            // selection to « Tout ».
            base.Loaded();

            BuildApplicationObjects();
        }

        private void BuildApplicationObjects()
        {
            // Each entry gets a display name, a false flag, two icon file names and an action.
            // Only the name matters for grouping and order, since the list is sorted at the end,
            // so new entries can go anywhere in this literal. The "Diagnostic · Vente" label reads
            // SalesDiagnostic once, at build time. Its dialog reads it again when tapped, so the
            // dialog shows the current state while the label stays as it was at load.
            List<ApplicationObject> applicationObjects =
            [
                // Sales readiness row: pad layout, Hub pairing, durable queue state, last-purge outcome.
                new ApplicationObject("Diagnostic · Vente : " + SalesDiagnostic, false, "devoption_noir.png", "devoption_blanc.png",
                    () => ViewModelService.ShowInfoDialog("VENTE", SalesDiagnostic + "\nConfiguration : " + BuildInfo.Configuration, "OK")),
                new ApplicationObject("Diagnostic · Permissions personnelles", false, "devoption_noir.png", "devoption_blanc.png",
                    () => ViewModelService.ShowInfoDialog("PERMISSIONS (SANS REFUS)",
                        string.Join("\n", Enum.GetValues<UserPermission>().Select(permission =>
                            $"{permission} : {ViewModelService.UserPermissions.Can(permission)}")), "OK")),
                new ApplicationObject("Accueil kiosk", false, "kioskhomeapp.png", "kioskhomeapp.png",
                    async () => await ViewModelService.GotoAsync(nameof(KioskHomeView), true)),
                new ApplicationObject("Blazor · Kiosque", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.GotoAsync(nameof(KioskBlazorView), true)),
                new ApplicationObject("Blazor · Spike MudBlazor", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await OpenBlazorHostAsync(BlazorHostSession.BackOfficeShellRoute)),
                new ApplicationObject("Blazor · Pad caisse", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await OpenPosHostAsync()),
                new ApplicationObject("Blazor · Pad commandes en cours", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await OpenPadPendingSalesOrdersAsync()),
                new ApplicationObject("Outil · Diagnostic", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.GotoAsync(nameof(DeviceDiagnosticsView), true)),
                new ApplicationObject("Dialog · WebView", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowWebViewDialog()),
                new ApplicationObject("Dialog · Multi-sélection", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowMultiSelectionDialog()),
                new ApplicationObject("Dialog · Heure", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowTimeInputDialog()),
                new ApplicationObject("Dialog · Motif de réimpression", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowToastAsync(await ViewModelService.AskReprintReasonAsync() ?? "Abandon : rien ne s'imprime", 2000)),
                new ApplicationObject("Dialog · Saisie", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowEntryInputDialog()),
                new ApplicationObject("Dialog · Éditeur", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowEditorInputDialog()),
                new ApplicationObject("Dialog · Nombre", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowNumberInputDialog()),
                new ApplicationObject("Dialog · Mot de passe", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowPassword()),
                new ApplicationObject("Outil · ScanCounter", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowScanCounter()),
                new ApplicationObject("Outil · Compteur d'espèces (caméra)", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowCashCounterWithCamera()),
                new ApplicationObject("Dialog · Caméra", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowCameraInputDialog()),
                new ApplicationObject("Outil · Envoyer un message", false, "devoption_noir.png", "devoption_blanc.png",
                    () => SendMessageByApi()),
                new ApplicationObject("Dialog · Login CarreTab", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowCarreTabLoginOverlay()),
                new ApplicationObject("Popup", false, "devoption_noir.png", "devoption_blanc.png",
                    () => ShowPopupDialog()),
                new ApplicationObject("Écran client (QR RenriLia.Plus)", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.GotoBackOfficeAsync("/settings/customer-display")),
                new ApplicationObject("Écran · Web renrilia.fr", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.GotoAsync(nameof(WebViewView), new Dictionary<string, object> { { "WebViewUrl", new WebViewUrl() { Url = "https://renrilia.fr", UserAgent = "" } } }, true)),
                new ApplicationObject("Overlay · Numérique", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowNumericOverlayAsync("ENTRER LE No DE CHEVALET", null, (bool? dialogResult, double? v) =>
                    {
                        // A toast appears only when the overlay is confirmed and returns a number.
                        // A cancel, a false result or a null value leaves nothing on screen.
                        if (dialogResult == true && v is not null)
                            ViewModelService.ShowToastAsync($"Valeur : {v}", 2000);
                    })),
                new ApplicationObject("Overlay · Clavier", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowKeyboardOverlayAsync("ENTRER VOTRE NOME", null, null, false, (dialogResult, v) =>
                    {
                        // Same rule as the numeric overlay: only a confirmed, non-null text is
                        // echoed back.
                        if (dialogResult == true && v is not null)
                            ViewModelService.ShowToastAsync("Valeur : " + v, 2000);
                    })),
                new ApplicationObject("Overlay · Identification", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowIdentificationWindowsOverlayAsync("IDENTIFICATION", ESecurityCodeCheck.ValidateSecurityCode, (dialogResult, user) =>
                    {
                        // The toast appears for every outcome, including a cancel. The user can be
                        // null, so Login is read through ?. and prints as empty text in that case.
                        ViewModelService.ShowToastAsync($"Result: {dialogResult}, User: {user?.Login}", 2000);
                    })),
                new ApplicationObject("Overlay · Info", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Info, "Information", "Ceci est un message d'information.",
                        "Message détaillé optionnel.")),
                new ApplicationObject("Overlay · Confirmation", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // The overlay returns a nullable bool. Only true counts as confirmed, so
                        // false and null both produce the « Annulé » toast at the next step.
                        bool? r = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Confirm, "Confirmation",
                            "Êtes-vous sûr de vouloir continuer ?", "indice", "OUI", "NON");
                        await ViewModelService.ShowToastAsync(r == true ? "Confirmé ✓" : "Annulé", 2000);
                    }),
                new ApplicationObject("Overlay · Confirm. décompte", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // Startup-recoverable failure: the ten-second countdown retries by itself.
                        bool? r = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Error, "Chargement impossible", "Simulation d'échec au démarrage.",
                            "Réessai automatique à l'échéance.", AppRes.Retry, "Configurer", autoSeconds: 10);
                        // The last argument sets a ten-second countdown on the overlay. Only a
                        // true result maps to « Réessayer »; any other result, whether from the
                        // second button or not, shows « Configurer ».
                        await ViewModelService.ShowToastAsync(r == true ? "Réessayer" : "Configurer", 2000);
                    }),
                new ApplicationObject("Overlay · Avertissement", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // This entry and the Error one that follows differ from the Confirm entry
                        // only in MessageBoxType and title, so the three render the same text with
                        // different styling.
                        bool? r = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Warning, "Attention!",
                            "Êtes-vous sûr de vouloir continuer ?", "indice", "OUI", "NON");
                        await ViewModelService.ShowToastAsync(r == true ? "Confirmé ✓" : "Annulé", 2000);
                    }),
                new ApplicationObject("Overlay · Erreur", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        bool? r = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Error, "Attention!",
                            "Êtes-vous sûr de vouloir continuer ?", "indice", "OUI", "NON");
                        await ViewModelService.ShowToastAsync(r == true ? "Confirmé ✓" : "Annulé", 2000);
                    }),
                new ApplicationObject("Overlay · Succès", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // Only the confirm button text is given here, so every other parameter
                        // keeps the overlay's default.
                        bool? r = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Success, "SUCCES",
                            "Êtes-vous sûr de vouloir continuer ?", "indice",
                            confirmButtonText: "FERMER");
                        await ViewModelService.ShowToastAsync(r == true ? "Confirmé ✓" : "Annulé", 2000);
                    }),
                new ApplicationObject("Overlay · Utilisateur", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // The result object carries both the confirmation and the chosen user.
                        var result = await ViewModelService.ShowUserSelectOverlayAsync(
                            new UserSelectOptions { Title = "CHOISIR UN UTILISATEUR" });
                        // User is read only after IsConfirmed, so a cancelled selection never
                        // touches result.User.
                        if (result.IsConfirmed)
                            await ViewModelService.ShowToastAsync("Utilisateur : " + result.User.Login, 2000);
                    }),
                new ApplicationObject("Overlay · Code-barres", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowBarCodeInputOverlay()),
                new ApplicationObject("Overlay · Transaction CB", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ShowCreditCardTransactionOverlay()),
                new ApplicationObject("Outil · Wi-Fi (SSID)", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // The network service is resolved from the application's container when
                        // the entry is tapped, not injected through the constructor.
                        INetworkInfoService? networkInfo = IPlatformApplication.Current?.Services.GetRequiredService<INetworkInfoService>();
                        // If no service was found, the && short-circuits: no permission request is
                        // made and permission stays false.
                        bool permission = networkInfo is not null && await networkInfo.EnsurePermissionAsync();
                        // Fallback texts stand in for the missing values: « inconnu » when no SSID
                        // can be read and « aucun » when no SSID has worked with the server. This
                        // popup lasts 5000, against 2000 for most toasts on this page.
                        ViewModelService.ShowPopupAsync($"Wi-Fi : {networkInfo?.ReadCurrentSsid() ?? "inconnu"} (permission : {permission})\nDernier OK serveur : {networkInfo?.LastWorkingWifiSsid ?? "aucun"}", 5000);
                    }),
                new ApplicationObject("Outil · Diagnostic de connexion / Connection diagnostic", false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // This entry resolves its service through
                        // ViewModelService.ServiceProvider, unlike the Wi-Fi entry, which goes
                        // through IPlatformApplication.
                        INetworkDiagnosticService diagnostic = ViewModelService.ServiceProvider.GetRequiredService<INetworkDiagnosticService>();
                        // The whole diagnosis is awaited before anything is shown, so the overlay
                        // opens only once every step has a state.
                        NetworkDiagnosticReport report = await diagnostic.DiagnoseAsync();
                        // Each step takes three lines: the French and English titles with the step
                        // state, then the French message, then the English message. Steps are
                        // joined by newlines into one message.
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "Diagnostic de connexion / Connection diagnostic", string.Join("\n", report.Steps.Select(step => $"{step.TitleFrench} / {step.TitleEnglish} : {step.State}\n{step.MessageFrench}\n{step.MessageEnglish}")));
                    }),

                new ApplicationObject("Outil · Palette", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ChoosePaletteAsync()),
                new ApplicationObject("Overlay · Calculatrice", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowCalculatorOverlayAsync(
                        "CALCULATRICE", null, "0",
                        (dialogResult, value) => ViewModelService.ShowToastAsync($"Résultat : {dialogResult}, {value}", 2000))),
                new ApplicationObject("Exporter les journaux", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ExportLogs()),
                new ApplicationObject("Overlay · Heure", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowTimeInputOverlayAsync(
                        "CHOISIR UNE HEURE", null, DateTime.Now.TimeOfDay, 5,
                        (dialogResult, value) => ViewModelService.ShowToastAsync($"Résultat : {dialogResult}, {value}", 2000))),
                new ApplicationObject("Overlay · Choix machine", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowChoiceMachineOverlayAsync(
                        "CHOISIR UNE MACHINE", null,
                        (dialogResult, value) => ViewModelService.ShowToastAsync($"Résultat : {dialogResult}, {value?.Name}", 2000))),
                new ApplicationObject("Overlay · Multi-sélection", false, "devoption_noir.png", "devoption_blanc.png",
                    async () => await ViewModelService.ShowMultiSelectChoiceOverlayAsync(
                        "CHOISIR PLUSIEURS OPTIONS", "Cochez ce que vous voulez",
                        new MultiSelectChoiceItem[]
                        {
                            new() { Name = "Sur place", Description = "Consommation en salle" },
                            new() { Name = "À emporter", Description = "Vente à emporter" },
                            new() { Name = "Livraison", Description = "Portage à domicile" }
                        },
                        (dialogResult, selected) => ViewModelService.ShowToastAsync(
                            $"Résultat : {dialogResult}, {selected?.Count(i => i.IsChecked) ?? 0} coché(s)", 2000)))
            ];

            // The deposit walkthrough entry is added only when AppHost.HasCustomerButton is true,
            // so its "Workflow" chip exists only in that case.
            if (AppHost.HasCustomerButton)
            {
                // The label language is fixed when the catalogue is built. Both variants start
                // with "Workflow ·", so the family chip stays the same in either language.
                applicationObjects.Add(new ApplicationObject(
                    BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Workflow · Acompte (menu de la vente)" : "Workflow · Deposit (order menu)",
                    false, "devoption_noir.png", "devoption_blanc.png",
                    async () =>
                    {
                        // Awaiting the navigation first means the hint toast shows once the pad
                        // host has been opened.
                        await OpenPosHostAsync();
                        await ViewModelService.ShowToastAsync(
                            BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Ouvrir une vente, puis son menu → ACOMPTE." : "Open an order, then its menu → DEPOSIT.", 5000);
                    }));
            }

            // This culture-aware sort sets the order of the « Tout » list and, because filtering
            // keeps order, the order inside every family as well.
            applicationObjects.Sort(static (left, right) => string.Compare(left.Name, right.Name, StringComparison.CurrentCulture));

            // Assigned after sorting and before the chips are built, because both the family
            // extraction and SelectFamily read this field.
            _AllApplicationObjects = applicationObjects;

            // Families in a stable order, prefixed « Tout » so the top chip always restores the full list.
            List<DevelopperFamily> families = [.. _AllApplicationObjects
                .Select(FamilyOf)
                .Where(name => name != AllFamilies)
                .Distinct()
                .OrderBy(name => name, StringComparer.CurrentCulture)
                .Select(name => new DevelopperFamily(name))];
            // The chip is inserted after the sort so that « Tout » stays first whatever the
            // culture ordering. With the current names the chips start « Tout », Blazor,
            // Diagnostic, Dialog, and so on.
            families.Insert(0, new DevelopperFamily(AllFamilies));

            // The chip collection is replaced as a whole, which raises one change notification for
            // the new set.
            Families = new ObservableCollection<DevelopperFamily>(families);
            // Choosing families[0] («Tout») marks that chip and fills FilteredApplicationObjects
            // with every entry.
            SelectFamily(families[0]);
        }

        private async Task ChoosePaletteAsync()
        {
            // One choice per available palette. Tag holds the palette object itself, so the
            // callback applies it directly without looking it up by name.
            List<ChoiceItem> choices = [.. Brimera.Objects.UIConfig.ColorPalette.AvailablePalettes
                .Select(palette => new ChoiceItem { Value = palette.Name, Name = palette.Name, Tag = palette })];

            // The current palette name is passed as the preselected value, so the overlay opens on
            // the palette in use.
            await ViewModelService.ShowChoiceOverlayAsync(
                "PALETTE DE L'APPLICATION", "Palette courante : " + AppPalette.Current.Name,
                AppPalette.Current.Name, choices, 3,
                (dialogResult, choice) =>
                {
                    // The palette changes only when the overlay is confirmed and the Tag really is
                    // a ColorPalette. A cancel leaves AppPalette unchanged and shows no popup.
                    if (dialogResult == true && choice?.Tag is Brimera.Objects.UIConfig.ColorPalette palette)
                    {
                        // The palette is applied before the popup, so the popup itself is drawn
                        // with the new palette.
                        AppPalette.Set(palette);
                        ViewModelService.ShowPopupAsync("Palette appliquée : " + palette.Name, 2000);
                    }
                });
        }

        /// <summary>
        /// The return route must be stored on the session before navigating so that the Blazor host
        /// can bring the user back to DevelopperView. Every Blazor entry on this page passes
        /// through here.
        /// </summary>
        private Task OpenBlazorHostAsync(string route)
        {
            _BlazorHostSession.SetReturnRoute(nameof(DevelopperView));
            return ViewModelService.GotoAsync(route, true);
        }

        /// <summary>
        /// ShowSale is set on the shared session before navigating to AppHost.Route, so the host
        /// finds the sale request when it opens.
        /// </summary>
        private Task OpenPosHostAsync()
        {
            _BlazorHostSession.ShowSale();
            return OpenBlazorHostAsync(AppHost.Route);
        }

        /// <summary>
        /// The call order is: pending-orders request, then ShowSale, then the return route, then
        /// navigation. This entry therefore differs from the plain pad entry only by the first flag
        /// it sets on the session.
        /// </summary>
        private Task OpenPadPendingSalesOrdersAsync()
        {
            _BlazorHostSession.RequestPendingSalesOrders();
            return OpenPosHostAsync();
        }

        /// <summary>
        /// Opens the login overlay in LocalhostApi connection mode. The callback ignores the dialog
        /// result.
        /// </summary>
        private Task ShowCarreTabLoginOverlay()
        {
            return _ViewModelService.ShowCarreTabLoginOverlayAsync("CarreTab Login", "Test message"
                , EApiConnectionMode.LocalhostApi, (dialogResult) => { });
        }

        private void SendMessageByApi()
        {
            // The workflow gets the page view model itself as its second argument, along with the
            // API provider and null as the last argument. Run is handed a callback that ignores
            // the send result.
            SendMessageToUserStoresWorkFlow workFlow = new SendMessageToUserStoresWorkFlow(ViewModelService, this, ApiRequestProvider, null);
            workFlow.Run((sendResult) =>
            {

            });
        }

        /// <summary>
        /// Plain navigation to the scan counter screen, with the same true flag used by the other
        /// screen entries.
        /// </summary>
        private async Task ShowScanCounter()
        {
            await ViewModelService.GotoAsync(nameof(ScanCounterView), true);
        }

        /// <summary>
        /// Plain navigation to the cash counter screen, with the same true flag used by the other
        /// screen entries.
        /// </summary>
        private async Task ShowCashCounterWithCamera()
        {
            await ViewModelService.GotoAsync(nameof(CashCounterView), true);
        }

        /// <summary>
        /// Generates GoBackwardCommand, which the view can bind to its back button.
        /// </summary>
        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// The popup call is started without awaiting, so this method returns at once.
        /// </summary>
        private void ShowPopupDialog()
        {
            _ViewModelService.ShowPopupAsync("Test message", 2000);
        }

        /// <summary>
        /// Exporte les journaux techniques et affiche le chemin du fichier produit.
        /// </summary>
        private async Task ExportLogs()
        {
            // The catch also covers the info dialogs inside the try, so a failure while showing
            // the result is reported the same way as a failed export.
            try
            {
                // A null path means there were no logs; any other value is shown to the user as
                // the exported file's path.
                string? exportPath = LogExportService.ExportLogs();
                if (exportPath is null)
                {
                    await ViewModelService.ShowInfoDialog("Journaux", "Aucun journal à exporter.", "OK");
                }
                else
                {
                    await ViewModelService.ShowInfoDialog("Journaux exportés", exportPath, "OK");
                }

            }
            catch (Exception ex)
            {
                // Only the exception message reaches the user. A failure therefore ends in a
                // dialog and is not thrown to the caller.
                await ViewModelService.ShowInfoDialog("Journaux", "Échec de l'export : " + ex.Message, "OK");
            }
        }

        private async Task ShowWebViewDialog()
        {
            // The close callback always shows the « Webview fermée » toast, whatever the dialog
            // result.
            await ViewModelService.ShowWebViewDialog("Web view", "test message", "https://www.microsoft.com", async (dialogResult) =>
            {
                await ViewModelService.ShowToastAsync("Webview fermée", 2000);
            });
        }

        private async Task ShowMultiSelectionDialog()
        {
            // Builds 100 items named "Choix 0" through "Choix 99".
            List<SelectableItem> items = [];

            for (int i = 0; i < 100; i++)
            {
                items.Add(new SelectableItem() { Name = $"Choix {i}" });
            }

            // Preselects the first three items ("Choix 0", "Choix 1", "Choix 2") before the dialog
            // opens.
            for (int _ = 0; _ < 3; _++)
            {
                items[_].IsSelected = true;
            }

            // On confirmation with a non-null list, the chosen names are joined with ", ". If the
            // preselection is left as it is, the toast reads "Choix 0, Choix 1, Choix 2".
            await ViewModelService.ShowMultiSelectionDialog("Multi Selection", "Message", items, 2, async (dialogResult, selectedItems) =>
            {
                if (dialogResult == true && selectedItems != null)
                {
                    var selectedNames = selectedItems.Select(it => it.Name);
                    await ViewModelService.ShowToastAsync(string.Join(", ", [.. selectedNames]), 2000);
                }
            });
        }

        private async Task ShowTimeInputDialog()
        {
            // The calculator opens with "15". Its confirmed value becomes the minute step of the
            // time dialog that follows.
            await ViewModelService.ShowCalculatorDialog("Step minute", "Choisir le step minute", "15", async (calculatorResult, calcValue) =>
            {
                if (calculatorResult == true && calcValue is not null)
                {
                    // Waits one second after the calculator closes before the time dialog opens.
                    await Task.Delay(1000);

                    // The start time is rounded down to the hour (14:37 becomes 14:00), and the
                    // cast truncates the step toward zero (7.9 becomes 7).
                    await ViewModelService.ShowTimeInputDialog("HEURE", "Choisir l'heure", new TimeSpan(DateTime.Now.Hour, 0, 0), (int)calcValue.Value,
                        async (dialogResult, value) =>
                        {
                            if (dialogResult == true && value is not null)
                            {
                                await ViewModelService.ShowToastAsync($"{value}", 2000);
                            }
                        });
                }
            });
        }

        private async Task ShowEntryInputDialog()
        {
            // One choice per ESystemKeyboardType name, with Value and Name both set to that name.
            List<ChoiceItem> choices = [.. Enum.GetNames(typeof(ESystemKeyboardType)).Select(it => new ChoiceItem { Value = it.ToString(), Name = it.ToString() })];

            // The first enum name is passed as the preselected value.
            await ViewModelService.ShowChoiceDialog("CHOISIR TYPE", "Type de clavier", choices.First().Name, choices, 1, async (choiceResult, choice) =>
            {
                if (choiceResult == true && choice is not null)
                {
                    await Task.Delay(1000);

                    // The names come from the same enum, so a case-insensitive parse of the chosen
                    // name should succeed. If it does not, no entry dialog opens. The one-second
                    // wait comes before this check.
                    if (Enum.TryParse<ESystemKeyboardType>(choice.Name, true, out ESystemKeyboardType keyboard))
                        await ViewModelService.ShowEntryInputDialog("Entry", "Entrer une ligne", string.Empty, keyboard,
                            async (result, value) =>
                            {
                                if (result == true && value is not null)
                                {
                                    await ViewModelService.ShowToastAsync(value ?? "", 2000);
                                }
                            }, false);
                }
            });

        }

        private async Task ShowEditorInputDialog()
        {
            List<ChoiceItem> choices = [.. Enum.GetNames(typeof(ESystemKeyboardType)).Select(it => new ChoiceItem { Value = it.ToString(), Name = it.ToString() })];

            await ViewModelService.ShowChoiceDialog("CHOISIR TYPE", "Type de clavier", choices.First().Name, choices, 1, async (choiceResult, choice) =>
            {
                // Unlike the entry variant, the parse is part of the same condition, so a failed
                // parse also skips the one-second wait.
                if (choiceResult == true && choice is not null && Enum.TryParse<ESystemKeyboardType>(choice.Name, true, out ESystemKeyboardType keyboard))
                {
                    await Task.Delay(1000);

                    await ViewModelService.ShowEditorInputDialog("Editor", "Entrer plusieurs lignes", string.Empty, keyboard,
                        async (result, value) =>
                        {
                            if (result == true && value is not null)
                            {
                                await ViewModelService.ShowToastAsync(value ?? "", 2000);
                            }
                        });
                }
            });

        }

        private async Task ShowNumberInputDialog()
        {
            // number.ToString() uses the current culture, so the dialog's starting text is "8.5"
            // or "8,5" depending on the device's culture.
            const double number = 8.5;

            await ViewModelService.ShowNumberInputDialog("Nombre", "Entrer un nombre", number.ToString(), true, true, false,
                async (result, value) =>
                {
                    if (result == true && value is not null)
                    {
                        await ViewModelService.ShowToastAsync($"{value}", 2000);
                    }
                });

        }

        private async Task ShowPassword()
        {
            // Title "Password", with empty strings for the other two texts. A confirmed non-null
            // value is echoed back in a toast.
            await ViewModelService.ShowPassword("Password", "", "",
                async (result, value) =>
                {
                    if (result == true && value is not null)
                    {
                        await ViewModelService.ShowToastAsync(value ?? "", 2000);
                    }
                });
        }

        private async Task ShowCameraInputDialog()
        {
            // The callback ignores both the result and the image, so this entry only shows the
            // camera dialog.
            await ViewModelService.ShowCameraInputDialog("Camera", "test message", true, (dialogResult, image) =>
            {

            });
        }

        private async Task ShowBarCodeInputOverlay()
        {
            // The else branch covers both false and null, so any outcome other than confirmation
            // shows « Saisie annulée ».
            await ViewModelService.ShowBarCodeInputOverlayAsync("SCANNER UN CODE-BARRES", null, async (dialogResult, value) =>
            {
                if (dialogResult == true)
                {
                    await ViewModelService.ShowToastAsync($"Code-barres saisi : {value}", 2000);
                }
                else
                {
                    await ViewModelService.ShowToastAsync("Saisie annulée", 2000);
                }
            });
        }

        private async Task ShowCreditCardTransactionOverlay()
        {
            // Simulates a 12.50 card payment labelled "CB". On success the toast shows the
            // transaction id and the manual-validation flag; clientTicket is received but not
            // displayed.
            await ViewModelService.ShowCreditCardTransactionOverlayAsync(12.50m, "CB", async (dialogResult, transactionId, isManualValidation, clientTicket) =>
            {
                if (dialogResult == true)
                {
                    await ViewModelService.ShowToastAsync($"CB acceptée. ID: {transactionId}, Validation manuelle: {isManualValidation}", 2000);
                }
                else
                {
                    await ViewModelService.ShowToastAsync("Transaction annulée", 2000);
                }
            });
        }
    }
}
