using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Accounting;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounting;

[Authorize]
public partial class AccountingModelDialog
{
    private string _Name;
    private string _PaymentsSource;
    private HashSet<string> _Journals = new HashSet<string>();
    private bool _AutoSend;
    private string _Mails;
    private string _Periodicity;
    private DateTime? _Begin;
    private DateTime? _NextDate;
    private TimeSpan? _NextTime;

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Le modèle existant en modification, <c>null</c> en création.
    /// </summary>
    [Parameter]
    public AccountingExportModelSummary Existing { get; set; }

    /// <summary>
    /// Les modèles déjà enregistrés (pour suggérer un nom et contrôler le nom choisi).
    /// </summary>
    [Parameter]
    public IReadOnlyList<AccountingExportModelSummary> Models { get; set; }

    /// <summary>
    /// Pré-remplit le formulaire.
    ///
    /// La date d'envoi et le premier jour de la période sont suggérés à l'ouverture,
    /// pour que l'interrupteur montre d'emblée ce qui sera appliqué.
    /// </summary>
    protected override void OnInitialized( )
    {
        // The suggestion runs first so that an existing model with no period start or next send
        // keeps the suggested values as its fallback.
        SuggestAutoSend();

        if (Existing == null)
        {
            // The suggested number follows the model count, so with 2 saved models the default
            // name carries 3.
            _Name = L["ModelDefaultName", Models.Count + 1];
            _PaymentsSource = "TICKETS";
            return;
        }

        _Name = Existing.Nom;
        _PaymentsSource = Existing.PaymentsSource;

        if (Existing.Journaux.Count > 0)
            _Journals = new HashSet<string>(Existing.Journaux);

        _AutoSend = Existing.EnvoiAuto;
        _Mails = Existing.Destinataires ?? string.Empty;
        // A model with no stored periodicity opens as monthly.
        _Periodicity = Existing.Periodicite ?? "MOIS";
        _Begin = Existing.DebutPeriode ?? _Begin;

        if (Existing.ProchainEnvoi is { } next)
        {
            _NextDate = next.Date;
            _NextTime = next.TimeOfDay;
        }
    }

    /// <summary>
    /// Propose un envoi le 4 du mois, ce mois-ci si ce jour n'est pas encore atteint, sinon le mois suivant.
    ///
    /// Le début de période est fixé au premier du mois qui précède l'envoi ; l'utilisateur peut le changer.
    /// </summary>
    private void SuggestAutoSend( )
    {
        DateTime today = DateTime.Today;
        // On the 4th itself the send moves to the next month. On 10 March this gives 4 April, and
        // on 3 March it gives 4 March.
        DateTime next = new DateTime(today.Year, today.Month, 4)
            .AddMonths(today.Day >= 4 ? 1 : 0);

        _NextDate = next;
        // This goes back one month, then to day 1. For a send on 4 April it gives 4 March, then 1
        // March.
        _Begin = next.AddMonths(-1).AddDays(1 - next.Day);
    }

    private DateTime? Next
    {
        get
        {
            DateTime? date = _NextDate?.Date;
            // A missing time means midnight. Without a date the result is null, whatever the time.
            TimeSpan time = _NextTime ?? TimeSpan.Zero;

            return date.HasValue ? date.Value + time : null;
        }
    }

    private void SetJournal( string code, bool on )
    {
        if (on)
            _Journals.Add(code);
        else
            _Journals.Remove(code);
    }

    /// <summary>
    /// Le motif qui empêche l'enregistrement, <c>null</c> si le modèle est valide.
    /// </summary>
    private string Refusal =>
        AccountingExportModelRules.Check(Data, Existing?.Nom, _Name, _PaymentsSource, AccountingJournalCodes.All
            .Where(_Journals.Contains))
        ?? AccountingExportAutoSendRules.Check(_AutoSend, _Mails, _Periodicity, _Begin, Next);

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    private AccountingExportDataModels Data
    {
        get
        {
            var data = new AccountingExportDataModels();
            // Only the names are copied. The rules get them together with the former name, so the
            // checks can tell a rename from a clash.
            data.Models.AddRange(Models.Select(model => new AccountingExportDataModel { Name = model.Nom }));

            return data;
        }
    }

    private async Task SaveAsync( )
    {
        // The rules are checked again here, so a request is never returned while a refusal stands.
        if (Refusal != null)
            return;

        // With auto-send off, the stored period start and next send are kept, not the suggestions.
        // Journals follow the order of AccountingJournalCodes.All, not the order they were ticked.
        MudDialog.Close(DialogResult.Ok(new SaveAccountingExportModelRequest
        {
            AncienNom = Existing?.Nom,
            Nom = _Name.Trim(),
            PaymentsSource = _PaymentsSource,
            Journaux = AccountingJournalCodes.All.Where(_Journals.Contains).ToList(),
            EnvoiAuto = _AutoSend,
            Destinataires = _Mails?.Trim() ?? string.Empty,
            Periodicite = _Periodicity,
            DebutPeriode = _AutoSend ? _Begin?.Date : Existing?.DebutPeriode,
            ProchainEnvoi = _AutoSend ? Next : Existing?.ProchainEnvoi,
        }));
    }

    /// <summary>
    /// Demande les propriétés d'un modèle, <c>null</c> si on annule.
    /// </summary>
    public static async Task<SaveAccountingExportModelRequest> AskAsync( IDialogService dialogService,
        AccountingExportModelSummary existing, IReadOnlyList<AccountingExportModelSummary> models )
    {
        var parameters = new DialogParameters<AccountingModelDialog>
        {
            { x => x.Existing, existing },
            { x => x.Models, models },
        };

        IDialogReference dialog = await dialogService.ShowAsync<AccountingModelDialog>(
            string.Empty, parameters,
            new DialogOptions { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true, CloseOnEscapeKey = true });

        DialogResult result = await dialog.Result;

        // A cancel or any result without a request gives null.
        return result is { Canceled: false, Data: SaveAccountingExportModelRequest saved } ? saved : null;
    }
}
