using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// La chronologie / la carte d'un ticket : onglets par categorie, filtres par
/// utilisateur, poste et texte, et carte recapitulative depliable.
/// </summary>
[Authorize]
public partial class TicketTimeline
{
    /// <summary>
    /// Categories des onglets : tout d'abord <c>""</c> (« Tout »), puis chaque
    /// categorie connue.
    /// </summary>
    private static readonly string[] s_Keys = [string.Empty, .. SalesOrderTimelineCategories.All];

    /// <summary>
    /// Identifiant propre au composant derriere la carte depliable mobile (input
    /// case cochee) — l'etat du depliage est cote HTML, sans JS.
    /// </summary>
    private readonly string _Id = Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// An empty category selects the "All" tab, which is the first entry of s_Keys.
    /// </summary>
    private readonly SalesOrderTimelineFilter _Filter = new() { Category = string.Empty };
    private SalesOrderTimelineCard? _Card;
    private string? _Error;
    /// <summary>
    /// The tabs read _Counts[tab] for every key in s_Keys, including the empty one, so
    /// CountByCategory must return an entry for each of them.
    /// </summary>
    private Dictionary<string, int> _Counts = new();
    private List<SalesOrderTimelineItem> _Items = [];
    /// <summary>
    /// Starts true so the markup shows the progress bar until loading ends.
    /// </summary>
    private bool _Loading = true;

    private List<string> _Machines = [];

    private List<SalesOrderTimelineItem> _Shown = [];

    private List<string> _Users = [];

    [Inject]
    private SalesOrderApiService SalesOrderApi { get; set; } = default!;

    [Inject]
    private IStringLocalizer<ZReportsText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Le ticket dont on affiche la chronologie.
    /// </summary>
    [Parameter, EditorRequired]
    public Guid SalesOrderId { get; set; }

    /// <summary>
    /// Annee du mois archive de la vente, si elle est connue.
    /// </summary>
    [Parameter]
    public int? ArchiveYear { get; set; }

    /// <summary>
    /// Mois du mois archive de la vente, si elle est connue.
    /// </summary>
    [Parameter]
    public int? ArchiveMonth { get; set; }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        try
        {
            // An empty identifier skips the API call and shows the history as unavailable.
            if (this.SalesOrderId == Guid.Empty)
            {
                this._Error = this.L["HistoryUnavailable"];
                return;
            }

            var result = await this.SalesOrderApi.GetSalesOrderTimelineAsync(this.SalesOrderId, this.ArchiveYear, this.ArchiveMonth);

            // A load counts as good only if the call succeeded and the payload itself carries no
            // error message.
            if (result is { IsSuccess: true, Data: { ErrorMessage: null } data })
            {
                this._Items = data.Items;
                this._Card = data.Card;
                this._Counts = SalesOrderTimelineFilter.CountByCategory(this._Items);
                this._Users = SalesOrderTimelineFilter.Users(this._Items);
                this._Machines = SalesOrderTimelineFilter.Machines(this._Items);
                this.Apply();
            }
            else
            {
                // Messages are tried in order: the payload's own error, then the call's error,
                // then the generic text.
                this._Error = ApiMessages.ForDisplay(result?.Data?.ErrorMessage)
                              ?? ApiMessages.ForDisplay(result?.ErrorMessage)
                              ?? this.L["LoadFailed"];
            }
        }
        finally
        {
            // This runs on the early return and on exceptions too, so the progress bar never stays
            // up.
            this._Loading = false;
        }
    }

    /// <summary>
    /// _Shown is rebuilt after every filter change, so the filters always apply together.
    /// </summary>
    private void Apply() => this._Shown = this._Filter.Apply(this._Items);

    private void SetCategory(string category)
    {
        this._Filter.Category = category;
        this.Apply();
    }

    private void SetUser(string user)
    {
        // The "all users" entry sends an empty string here.
        this._Filter.UserLogin = user;
        this.Apply();
    }

    private void SetMachine(string machine)
    {
        this._Filter.PosMachineName = machine;
        this.Apply();
    }

    private void SetText(string text)
    {
        this._Filter.Text = text;
        this.Apply();
    }

    /// <summary>
    /// The empty key is the "All" tab; every other key takes its category label.
    /// </summary>
    private string TabLabel(string key) => key.Length == 0
        ? this.L["TimelineAll"]
        : SalesOrderTimelineCategories.Label(key);

    // nom de connexion de l'utilisateur, puis son poste
    private static string? Who(SalesOrderTimelineItem item) => string.IsNullOrWhiteSpace(item.UserLogin)
        ? null
        : item.UserLogin + (string.IsNullOrWhiteSpace(item.PosMachineName)
            ? null
            : " · " + item.PosMachineName);
}
