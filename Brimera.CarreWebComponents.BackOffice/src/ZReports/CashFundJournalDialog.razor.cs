using System.Linq.Expressions;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Dialogue de détail d'une caisse : ses mouvements (ventes, apports, prélèvements, écarts), à la
/// manière du journal de la caisse de la borne, dans les couleurs du back-office.
/// </summary>
/// <remarks>
/// <para>Les lignes viennent de la fiche de la caisse elle-même (mouvements des totaux avec leurs
/// saisies détaillées) : aucun aller-retour supplémentaire, comme la boîte de dialogue du Z.</para>
/// <para>Les filtres portent sur le type : montant initial, apport, encaissement, prélèvement.</para>
/// </remarks>
[Authorize]
public partial class CashFundJournalDialog
{
    private static readonly (string Value, string Label)[] S_Filters =
    {
        ("INIT", "CashFundFilterInitial"),
        ("APPORT", "CashFundFilterIn"),
        ("ENCAISSEMENT", "CashFundFilterSales"),
        ("PRELEVEMENT", "CashFundFilterOut"),
    };

    #region Etat

    /// <summary>
    /// The set starts with every filter value, so all four types are shown on opening; an item
    /// whose type is none of these, or null, is never shown.
    /// </summary>
    private IReadOnlyCollection<string> _Types
        = new HashSet<string>(S_Filters.Select(filter => filter.Value));

    private readonly List<CashFundItem> _All = new();
    private readonly List<CashFundItem> _Shown = new();

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter, EditorRequired] public CashFund Fund { get; set; } = default!;

    #endregion

    #region Services

    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = default!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    #endregion

    #region Cycle de vie du composant

    protected override void OnInitialized()
    {
        // Totals and their items may be null and count as empty; items from all totals are merged,
        // then sorted by date across totals.
        _All.AddRange((Fund.TotalItems ?? new List<CashFundTotal>())
            .SelectMany(total => total.TransactionItems ?? new List<CashFundItem>())
            .OrderBy(item => item.Date));
        Refilter();
    }

    #endregion

    #region Logique

    private void OnTypesChanged(IReadOnlyCollection<string>? types)
    {
        // Unticking every chip can yield null; it is treated as an empty selection, which hides
        // every row rather than showing all.
        _Types = types ?? Array.Empty<string>();
        Refilter();
    }

    private void Refilter()
    {
        _Shown.Clear();
        // A null type is matched as an empty string, which no filter value equals, so such items
        // stay hidden whatever the chips say.
        _Shown.AddRange(_All.Where(item => _Types.Contains(item.Type ?? string.Empty)));
    }

    #endregion

    /// <summary>Affiche le dialogue de détail d'une caisse.</summary>
    public static async Task ShowAsync(IDialogService dialogService, CashFund fund)
    {
        var dialog = await dialogService.ShowAsync<CashFundJournalDialog>(string.Empty,
            new DialogParameters<CashFundJournalDialog>
            {
                { x => x.Fund, fund },
            },
            new DialogOptions
            {
                MaxWidth = MaxWidth.ExtraLarge,
                FullWidth = true,
                CloseOnEscapeKey = true,
            });
        await dialog.Result;
    }
}
