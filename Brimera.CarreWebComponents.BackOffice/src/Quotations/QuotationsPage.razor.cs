using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>
/// Liste des devis, groupés par état.
///
/// Les états forment des onglets, chacun compté. <see cref="QuotationStateTab.ToRemind"/>
/// n'apparaît qu'avec la gestion des factures ; un bandeau y mène quand des devis sont à relancer.
///
/// Filtrage local. La liste charge l'année entière et le sélecteur de mois filtre en mémoire ;
/// seul un changement d'année recharge la liste.
/// </summary>
[Authorize]
[Route("/quotations")]
public partial class QuotationsPage : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private QuotationApiService QuotationApi { get; set; } = default!;
    [Inject] private IStringLocalizer<QuotationsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    private QuotationListItem[] _Quotations = [];
    private IReadOnlyList<QuotationListItem> _Shown = [];
    private Dictionary<QuotationStateTab, int> _Counts = [];
    /// <summary>
    /// This fallback of 7 days stays in force when the settings call fails, and it still drives the
    /// "to remind" filter and counts.
    /// </summary>
    private QuotationSettings _Settings = new() { ReminderDays = 7 };
    private QuotationStateTab _Tab = QuotationStateTab.All;
    private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    private int _LoadedYear = DateTime.Today.Year;
    private string? _Search;
    private bool _Loading = true;
    private bool _Opening;
    private string? _Error;
    private string? _Notice;
    private string? _SettingsError;

    /// <summary>Pendant le chargement de la liste ou l'ouverture d'une fiche.</summary>
    private bool Busy => _Loading || _Opening;

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        var settings = await QuotationApi.GetSettingsApiAsync();
        if (settings is not null && settings.IsSuccess && settings.Data is { } data)
        {
            _Settings = data;
        }
        else
        {
            // Sans les réglages, l'écran le signale et garde le délai de rappel par défaut.
            _SettingsError = BackOfficeLocalizerExtensions.ApiErrorText(L, settings?.ErrorMessage);
        }

        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        _Loading = true;
        _Error = null;
        try
        {
            var (begin, end) = QuotationListFilter.YearRange(_Month.Year);

            // L'année au complet, pas le mois : le sélecteur de mois filtre ensuite en mémoire.
            _LoadedYear = _Month.Year;

            var result = await QuotationApi.GetQuotationsApiAsync(new QuotationFilter { BeginDate = begin, EndDate = end });
            _Quotations = result is not null && result.IsSuccess && result.Data is { } data ? data : [];
            // On failure the list is emptied rather than keeping the previous year's rows.
            // RefreshView still runs, so the tabs drop to zero alongside the error.
            if (result is not { IsSuccess: true, Data: not null })
            {
                _Error = BackOfficeLocalizerExtensions.ApiErrorText(L, result is null ? null : result.ErrorMessage);
            }

            RefreshView();
        }
        finally
        {
            _Loading = false;
        }
    }

    /// <summary>
    /// Change le mois affiché ; l'année n'est rechargée que si elle diffère de celle déjà chargée.
    /// </summary>
    private async Task SelectMonthAsync((DateTime Begin, DateTime End) range)
    {
        // Pendant un chargement ou l'ouverture d'une fiche, le mois ne change pas.
        var month = new DateTime(range.Begin.Year, range.Begin.Month, 1);
        // The guard also drops month picks made during a load, so the selector can show a month
        // other than _Month until the user picks it again.
        if (Busy || month == _Month)
        {
            return;
        }

        _Month = month;
        // Crossing a year boundary, for example from January back to December, reloads the list.
        // Any other month change only filters in memory.
        if (month.Year != _LoadedYear)
        {
            await LoadAsync();
            return;
        }

        // L'année déjà là : le mois se pose sur les données rapportées, sans rechargement.
        RefreshView();
    }

    /// <summary>La recherche filtre en mémoire, sans rechargement.</summary>
    private void Search(string? text)
    {
        _Search = text;
        RefreshView();
    }

    private void SelectTab(int index)
    {
        // MudTabs may report -1 or a stale index when the visible set changes. The banner also
        // passes the result of IndexOf, which is -1 when the ToRemind tab is hidden.
        if (Busy || index < 0 || index >= VisibleTabs.Length)
        {
            return;
        }

        _Tab = VisibleTabs[index];
        RefreshView();
    }

    private void RefreshView()
    {
        _Shown = QuotationListFilter.Apply(_Quotations, _Tab, _Settings.ReminderDays, _Search, _Month);
        // Each tab is counted with the current search and month applied, so the numbers on the
        // tabs match what each tab would show. A search or month change therefore recounts every
        // tab, not only the active one.
        _Counts = VisibleTabs.ToDictionary(tab => tab, tab => QuotationListFilter.Apply(_Quotations, tab, _Settings.ReminderDays, _Search, _Month).Count);
    }

    private async Task OpenQuotationAsync(TableRowClickEventArgs<QuotationListItem> args)
    {
        if (Busy || args.Item is not { } quotation)
        {
            return;
        }

        _Opening = true;
        _Notice = null;
        try
        {
            // LoadAsync is handed to the dialog so it can reload the list. The returned message
            // replaces the notice, and a null return clears it.
            _Notice = await QuotationDialog.ShowAsync(DialogService, quotation, _Settings, LoadAsync);
        }
        finally
        {
            _Opening = false;
        }
    }

    /// <summary>
    /// Le seuil de rappel se règle sur place ; les onglets sont recomptés aussitôt.
    /// </summary>
    private async Task SetReminderAsync()
    {
        if (Busy)
        {
            return;
        }

        // The reminder dialog reuses _Opening so that Busy blocks other actions while it is open.
        _Opening = true;
        try
        {
            var saved = await QuotationReminderDialog.ShowAsync(DialogService, L["ReminderTitle"], _Settings.ReminderDays);
            if (saved is not null)
            {
                // The saved settings replace the whole object, IsInvoiceSystemUnlocked included,
                // so the set of visible tabs can change here.
                _Settings = saved;
                _Notice = L["ReminderSaved", saved.ReminderDays];
                RefreshView();
            }
        }
        finally
        {
            _Opening = false;
        }
    }

    /// <summary>
    /// L'onglet « à rappeler » n'est proposé qu'avec la gestion des factures.
    /// </summary>
    private QuotationStateTab[] VisibleTabs => Enum.GetValues<QuotationStateTab>().Where(tab => _Settings.IsInvoiceSystemUnlocked || tab != QuotationStateTab.ToRemind).ToArray();
}
