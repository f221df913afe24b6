/*
 * Blazor page showing the current cash fund, or an archived fund when the route carries an archive
 * number, with actions to withdraw, contribute, correct the opening amount and open the journal.
 * On initialization the settings read and the fund load run concurrently. The settings give the
 * blind flag and the default cash amount for the movement dialog. Withdrawals and contributions
 * both go through MoveAsync, and each mutating API result passes through Apply, which either
 * replaces _Fund or shows a warning. MoveAsync, CorrectAsync and JournalAsync stop when _Fund is
 * null.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Le fond de caisse en cours, sur tous les appareils — dialogue de gestion, son journal, ferme au bouton Retour.</summary>
[Authorize]
[Route("/zreports/cash-fund")]
[Route("/zreports/cash-fund/archived/{ArchivedCode}/{ArchivedNumber}")]
public partial class CashFundBoard : ComponentBase
{
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string JournalIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M13 3c-4.97 0-9 4.03-9 9H1l3.89 3.89.07.14L9 12H6c0-3.87 3.13-7 7-7s7 3.13 7 7-3.13 7-7 7c-1.93 0-3.68-.79-4.94-2.06l-1.42 1.42C8.27 19.99 10.51 21 13 21c4.97 0 9-4.03 9-9s-4.03-9-9-9zm-1 5v5l4.28 2.54.72-1.21-3.5-2.08V8H12z\"/>";
    private const string WithdrawAllIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 3H4.99c-1.11 0-1.98.9-1.98 2L3 19c0 1.1.88 2 1.99 2H19c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm0 12h-4c0 1.66-1.35 3-3 3s-3-1.34-3-3H4.99V5H19v10zM8 11h2v3h4v-3h2l-4-4-4 4z\"/>";
    private const string WithdrawalsIcon = "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><path d=\"M7,9H2V7h5V9z M7,12H2v2h5V12z M20.59,19l-3.83-3.83C15.96,15.69,15.02,16,14,16c-2.76,0-5-2.24-5-5s2.24-5,5-5s5,2.24,5,5 c0,1.02-0.31,1.96-0.83,2.75L22,17.59L20.59,19z M17,11c0-1.65-1.35-3-3-3s-3,1.35-3,3s1.35,3,3,3S17,12.65,17,11z M2,19h10v-2H2 V19z\"/></g>";
    private const string ContributeIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,4H4C2.89,4,2.01,4.89,2.01,6L2,18c0,1.11,0.89,2,2,2h10v-2H4v-6h18V6C22,4.89,21.11,4,20,4z M20,8H4V6h16V8z M24,17v2 h-3v3h-2v-3h-3v-2h3v-3h2v3H24z\"/></g>";
    private const string CorrectIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,10h11v2H3V10z M3,8h11V6H3V8z M3,16h7v-2H3V16z M18.01,12.87l0.71-0.71c0.39-0.39,1.02-0.39,1.41,0l0.71,0.71 c0.39,0.39,0.39,1.02,0,1.41l-0.71,0.71L18.01,12.87z M17.3,13.58l-5.3,5.3V21h2.12l5.3-5.3L17.3,13.58z\"/>";

    /// <summary>
    /// Current fund: set by a successful load or by Apply, left unchanged by failures, and null
    /// until the first successful load.
    /// </summary>
    private CashFund? _Fund;
    /// <summary>
    /// Text of the last load failure; a successful load clears it.
    /// </summary>
    private string? _Error;
    private bool _Busy;
    /// <summary>
    /// ESPValue from the cash fund configuration, or 0 when that read fails; MoveAsync hands it to
    /// the movement dialog.
    /// </summary>
    private decimal _CashDefault;

    [Inject]
    private ILogger<CashFundBoard> Logger { get; set; } = default!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [Inject]
    private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;

    [Inject]
    private CashFundApiService CashFundApi { get; set; } = default!;

    [Inject]
    private IStringLocalizer<ZReportsText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Starts true and is reset to true on any settings failure; it becomes false only when the
    /// end-of-service check mode is read and differs from CountNoTotal.
    /// </summary>
    private bool IsBlind { get; set; } = true;

    /// <summary>Code caisse d'un fond de caisse archivé, lu dans l'adresse.</summary>
    [Parameter]
    public string? ArchivedCode { get; set; }

    /// <summary>Numéro d'un fond de caisse archivé : la page l'affiche en lecture seule.</summary>
    [Parameter]
    public string? ArchivedNumber { get; set; }

    /// <summary>
    /// Archive mode depends only on ArchivedNumber; a missing ArchivedCode is sent as an empty
    /// string by LoadAsync.
    /// </summary>
    private bool IsArchived => this.ArchivedNumber != null;

    /// <summary>Lit les réglages pendant le chargement du fond de caisse.</summary>
    protected override async Task OnInitializedAsync()
    {
        // The settings task is started without awaiting so both API calls overlap; awaiting it
        // afterwards makes initialization end only when both are done.
        var read = this.ReadSettingsAsync();
        await this.LoadAsync();
        await read;
    }

    private async Task ReadSettingsAsync()
    {
        try
        {
            var mode = await this.ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.EndOfServiceManager.Code);
            // A failed result or one with null Data keeps the blind default of true.
            this.IsBlind = mode is { IsSuccess: true, Data: { } modeState } ? new EndOfServiceSystemConfigurationStateManager(modeState).Options.CheckMode.Mode == CheckMode.CountNoTotal.Mode : true;

            var states = await this.ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.CashFund.Code);
            this._CashDefault = states is { IsSuccess: true, Data: { } cashState } ? new CashFundConfigurationStateManager(cashState).CashFundData.ESPValue : 0m;
        }
        catch (Exception ex)
        {
            // An exception in either read lands here and resets IsBlind even if the first read had
            // succeeded; _CashDefault keeps whatever value it already had.
            this.Logger.LogWarning(ex, "Fond de caisse : réglages illisibles.");
            this.IsBlind = true;
        }
    }

    private async Task LoadAsync()
    {
        this._Busy = true;
        var result = this.IsArchived
            ? await this.CashFundApi.GetArchivedApiAsync(this.ArchivedCode ?? string.Empty, this.ArchivedNumber)
            : await this.CashFundApi.GetStateApiAsync();
        this._Busy = false;

        // Only a success carrying data replaces the fund and clears the error.
        if (result is { IsSuccess: true, Data: { } fund })
        {
            this._Fund = fund;
            this._Error = null;
            return;
        }

        // On failure the previous _Fund stays. The message is the route-missing text, or the
        // generic Error text with the display form of the API message, empty when that form is
        // null.
        this._Error = LoadErrors.IsRouteMissing(result.ErrorMessage) ? this.L["PosRouteMissing"] : this.L["Error", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty];
    }

    /// <summary>
    /// Lifted comparison makes null compare false, so only negative amounts get the class: -5 gives
    /// "cf-neg", while 0 and null give null.
    /// </summary>
    private static string? AmountClass(decimal? value) => value < 0 ? "cf-neg" : null;

    private Task WithdrawAsync(CashFundTotal total) => this.MoveAsync("PRELEVEMENT", new[] { total });

    /// <summary>
    /// Without a fund the list is empty and MoveAsync returns at once.
    /// </summary>
    private Task WithdrawAllAsync() => this.MoveAsync("PRELEVEMENT", this._Fund?.TotalItems ?? []);

    private Task ContributeAsync()
    {
        // A non-null result is a refusal text; it is shown instead of opening the dialog.
        var refusal = CashFundGestures.CheckContribution(this._Fund);
        if (refusal != null)
        {
            this.Snackbar.Add(refusal, Severity.Warning);
            return Task.CompletedTask;
        }

        return this.MoveAsync("APPORT", this._Fund?.TotalItems ?? []);
    }

    /// <summary>
    /// The type picks the API: "APPORT" calls the contribution endpoint, and every other value
    /// calls the withdrawal endpoint.
    /// </summary>
    private async Task MoveAsync(string type, IReadOnlyList<CashFundTotal> totals)
    {
        var fund = this._Fund;
        // Nothing to move without a fund or without totals.
        if (fund == null || totals.Count == 0)
        {
            return;
        }

        var request = await CashFundMovementDialog.AskAsync(this.DialogService, fund, type, totals, this._CashDefault);
        // A null request means the dialog was dismissed.
        if (request == null)
        {
            return;
        }

        var result = type == "APPORT"
            ? await this.CashFundApi.ContributeApiAsync(request)
            : await this.CashFundApi.WithdrawApiAsync(request);
        this.Apply(result);
    }

    /// <summary>Corrige le montant d'ouverture d'un fond de caisse ouvert, après confirmation.</summary>
    private async Task CorrectAsync()
    {
        var fund = this._Fund;
        if (fund == null)
        {
            return;
        }

        if (!fund.IsOpened)
        {
            this.Snackbar.Add("LE FOND DE CAISSE N'EST PAS OUVERT", Severity.Warning);
            return;
        }

        // The prompt is prefilled with the current opening value.
        var amount = await NumberPromptDialog.AskAsync(this.DialogService, this.L["CashFundCorrectTitle"], true, fund.CashOpeningValue);
        // Cancelling or keeping the same amount ends the flow with no call; with an opening of
        // 100, entering 100 does nothing.
        if (amount == null || amount == fund.CashOpeningValue)
        {
            return;
        }

        // Business rules may refuse the new amount, and the refusal text is shown as a warning.
        var refusal = CashFundGestures.CheckOpeningCorrection(fund, amount.Value);
        if (refusal != null)
        {
            this.Snackbar.Add(refusal, Severity.Warning);
            return;
        }

        // The confirmation shows the old and new amounts in the establishment currency; only an
        // explicit yes (true) continues, while No or dismissal stops.
        var confirmed = await this.DialogService.ShowMessageBoxAsync(this.L["Confirm"], this.L["CashFundCorrectConfirm", this.Currency.Format(fund.CashOpeningValue), this.Currency.Format(amount.Value)], yesText: this.L["Yes"], cancelText: this.L["No"]);
        if (confirmed != true)
        {
            return;
        }

        var result = await this.CashFundApi.CorrectOpeningApiAsync(amount.Value);
        // The success message appears only when Apply accepted the result.
        if (this.Apply(result))
        {
            this.Snackbar.Add(this.L["CashFundCorrected"], Severity.Success);
        }
    }

    private Task JournalAsync() => this._Fund == null ? Task.CompletedTask : CashFundJournalDialog.ShowAsync(this.DialogService, this._Fund);

    /// <summary>
    /// Returns true and replaces _Fund when the result succeeded with data. Otherwise it shows a
    /// warning that stays until the user closes it, using the route-missing text or the RefusalText
    /// built from the API message and the empty generic Error text, and returns false.
    /// </summary>
    private bool Apply(ApiResult<CashFund> result)
    {
        if (result is { IsSuccess: true, Data: { } fund })
        {
            this._Fund = fund;
            return true;
        }

        this.Snackbar.Add(LoadErrors.IsRouteMissing(result.ErrorMessage) ? this.L["PosRouteMissing"] : ApiMessages.RefusalText(result.ErrorMessage, this.L["Error", string.Empty]), Severity.Warning, options => options.RequireInteraction = true);
        return false;
    }
}
