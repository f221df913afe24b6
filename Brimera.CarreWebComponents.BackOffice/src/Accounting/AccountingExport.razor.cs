using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Accounting.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounting;

/// <summary>
/// Exports one declared month through the accounting export contract.
/// </summary>
[Authorize]
[Route("/accounting-export")]
public partial class AccountingExport : ComponentBase, IDisposable
{
    /// <summary>
    /// Refuses a technically heavy generation.
    /// </summary>
    private const int MaxMonths = 13;

    private int _Year;
    private int _Month;
    private DateTime _Begin;
    private DateTime _End;
    private bool _Busy;
    private bool _Loading;
    private string? _Refusal;
    private string? _Error;
    private readonly CancellationTokenSource _Cancellation = new();
    private CancellationTokenSource? _PreviewCancellation;
    private List<AccountingExportModelSummary> _Models = [];
    private AccountingExportModelSummary? _Model;
    private List<ExportMappingSummary> _Profiles = [];
    private string? _Profile;
    private PreviewAccountingExportResult? _Preview;
    private AccountingExportMonthState? _State;
    private string? _CabinetMails;
    private int _StateVersion;

    /// <summary>
    /// Gets or sets backoffice notifications.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = null!;

    /// <summary>
    /// Gets or sets HTTP file delivery.
    /// </summary>
    [Inject] private IFileDelivery FileDelivery { get; set; } = null!;

    /// <summary>
    /// Gets or sets Blazor navigation.
    /// </summary>
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Gets or sets universal navigation.
    /// </summary>
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;

    /// <summary>
    /// Gets or sets the confirmation and choice dialog service.
    /// </summary>
    [Inject] private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Gets or sets the accounting export service.
    /// </summary>
    [Inject] private AccountingExportService ExportService { get; set; } = null!;

    /// <summary>
    /// Gets or sets dated texts.
    /// </summary>
    [Inject] private IStringLocalizer<AccountingText> L { get; set; } = null!;

    /// <summary>
    /// Gets or sets currency metadata for filenames.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Initializes the screen with the previous month by default.
    /// </summary>
    public AccountingExport()
    {
        DateTime today = DateTime.Today;
        DateTime previous = today.AddMonths(-1);
        this._Year = previous.Year;
        this._Month = previous.Month;
        this._Begin = new DateTime(previous.Year, previous.Month, 1);
        // The first day of the next month minus one day gives the last day of the previous month,
        // so 28, 29, 30 or 31 come out right without a month-length table.
        this._End = new DateTime(previous.Year, previous.Month, 1).AddMonths(1).AddDays(-1);
    }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        ApiResult<AccountingExportModelSummary[]> models = await this.ExportService.ListModelsAsync(this._Cancellation.Token);
        // When models exist they take over and profiles are never loaded; an empty or failed model
        // list falls back to the profile screen.
        if (models is { IsSuccess: true, Data.Length: > 0 })
        {
            this._Models = [.. models.Data];
            this._Model = this._Models[0];
            await this.ChangedAsync();
            return;
        }

        ApiResult<ExportMappingSummary[]> profiles = await this.ExportService.ListMappingsAsync(this._Cancellation.Token);
        if (profiles is { IsSuccess: true, Data: not null })
        {
            // Inactive profiles are hidden and the list is ordered by display name, falling back
            // to the profile code when there is none.
            this._Profiles = [.. profiles.Data.Where(s => s.Actif).OrderBy(s => s.Nom ?? s.Profil)];
            // No profile is selected: an administrator explicitly chooses an export profile.
        }

        await this.ChangedAsync();
    }

    /// <summary>
    /// Gets a model display name.
    /// </summary>
    private string ModelLabel(AccountingExportModelSummary model)
        => model.Journaux.Count == 0 ? model.Nom : $"{model.Nom} · {this.L["ModelJournals", string.Join(", ", model.Journaux)]}";

    /// <summary>
    /// Changes the selected model and reloads its status.
    /// </summary>
    private async Task SetModelAsync(AccountingExportModelSummary model)
    {
        this._Model = model;
        await this.ChangedAsync();
    }

    /// <summary>
    /// Changes the profile explicitly used by the generation.
    /// </summary>
    private void SetProfile(string? profile)
    {
        this._Profile = profile;
        this.ResetPreview();
    }

    /// <summary>
    /// Applies a period selected by the calendar.
    /// </summary>
    private async Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
    {
        this._Year = range.Begin.Year;
        this._Month = range.Begin.Month;
        this._Begin = range.Begin.Date;
        this._End = range.End.Date;
        await this.ChangedAsync();
    }

    /// <summary>
    /// Invalidates a no-longer-displayed displayed result and reloads the status for the current period.
    /// </summary>
    private async Task ChangedAsync()
    {
        this.ResetPreview();
        await this.LoadStateAsync();
    }

    /// <summary>
    /// Cancels a preview during a technical or period change.
    /// </summary>
    private void ResetPreview()
    {
        // The field is cleared before cancelling so a preview finishing in between sees a
        // different source and leaves the loading flag alone.
        CancellationTokenSource? previous = this._PreviewCancellation;
        this._PreviewCancellation = null;
        previous?.Cancel();
        previous?.Dispose();
        this._Preview = null;
        this._Error = null;
        this._Loading = false;
        // The refusal is recomputed on every reset, so every path that changes the period or
        // selection disables the buttons before any backend call.
        this._Refusal = this.PeriodRefusal();
    }

    /// <summary>
    /// Loads the selected-month status without blocking the form on a busy archive.
    /// </summary>
    private async Task LoadStateAsync()
    {
        // Each call takes a new version number; a slower, older request that finishes after a
        // newer one is dropped so the badge always matches the current period and model.
        int version = ++this._StateVersion;
        this._State = null;
        // The month state only exists for a full calendar month: the range must start on day 1 and
        // end on the last day of that month, so a January 1 to January 31 range qualifies while
        // January 1 to February 28 or January 2 to January 31 leaves the badge hidden.
        if (this._Model is null || this._Refusal is not null || this._Begin.Day != 1 || this._End != this._Begin.AddMonths(1).AddDays(-1))
        {
            return;
        }

        try
        {
            // Only the status call passes the model name; without a model this method returned
            // earlier.
            ApiResult<AccountingExportMonthState> result = await this.ExportService.GetMonthStateAsync(this._Model.Nom, this._Begin, this._Cancellation.Token);
            if (version == this._StateVersion && result is { IsSuccess: true, Data: { } state })
            {
                this._State = state;
                this._CabinetMails = state.CabinetMails;
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Gets the badge color for one declared month.
    /// </summary>
    private static Color StateColor(AccountingExportMonthState state)
        => state.Etat switch { "ENVOYE" => Color.Success, "A_FAIRE" => Color.Warning, _ => Color.Default };

    /// <summary>
    /// Gets the label for one declared month.
    /// </summary>
    private string StateLabel(AccountingExportMonthState state)
        => state.Etat switch { "ENVOYE" => this.L["StateSent"], "A_FAIRE" => this.L["StateToDo"], _ => this.L["StateNa"] };

    /// <summary>
    /// Gets only the dated facts available for the selected month.
    /// </summary>
    private string StateLine(AccountingExportMonthState state)
        => string.Join(" · ", new[]
        {
            this.StateText(state),
            this._Model is { EnvoiAuto: true, ProchainEnvoi: { } next } ? this.L["NextSend", next.ToString("d", CultureInfo.CurrentCulture)].Value : string.Empty,
            this.L["Destination", state.Destination ?? this.L["DestinationFolder"].Value].Value
        }.Where(part => part.Length > 0));

    /// <summary>
    /// Gets the state detail.
    /// </summary>
    private string StateText(AccountingExportMonthState state)
    {
        if (state.EnvoyeLe is { } sent)
        {
            return this.L["SentOn", sent.ToString("d", CultureInfo.CurrentCulture), sent.ToString("t", CultureInfo.CurrentCulture)];
        }

        if (state.DernierEnvoiLe is { } lastSent)
        {
            // The period prefix ends with a separator so it can be dropped entirely when the last
            // send has no start date.
            string period = state.DernierEnvoiDebut is { } from ? from.ToString("MMMM yyyy", CultureInfo.CurrentCulture) + ", " : string.Empty;
            return this.L["LastSend", period, lastSent.ToString("d", CultureInfo.CurrentCulture), lastSent.ToString("t", CultureInfo.CurrentCulture)];
        }

        // The not-applicable state shows no detail text, and StateLine then leaves that part out.
        return state.Etat == "NA" ? string.Empty : this.L["NoSend"];
    }

    /// <summary>
    /// Loads the exact generated source.
    /// </summary>
    private async Task LoadPreviewAsync()
    {
        this.ResetPreview();
        if (this._Refusal is not null)
        {
            return;
        }

        // The preview token is linked to the page token, so disposing the page also cancels it,
        // while ResetPreview can cancel only this preview.
        CancellationTokenSource current = this._PreviewCancellation = CancellationTokenSource.CreateLinkedTokenSource(this._Cancellation.Token);
        this._Loading = true;
        try
        {
            ApiResult<PreviewAccountingExportResult> result = await this.ExportService.PreviewAsync(this._Begin, this._End, this._Profile, current.Token, this._Model?.Nom);
            // A period, model or profile change during the call has already cancelled this source;
            // the late result belongs to the old selection and must not be shown.
            if (current.IsCancellationRequested)
            {
                return;
            }

            if (result is { IsSuccess: true, Data: not null })
            {
                this._Preview = result.Data;
            }
            else
            {
                this._Error = this.L["Error", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty];
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Only the preview that is still current clears the loading flag; a cancelled one must
            // not hide the spinner of the preview that replaced it.
            if (ReferenceEquals(this._PreviewCancellation, current))
            {
                this._Loading = false;
            }
        }
    }

    /// <summary>
    /// Gets a local refusal before calling the backend.
    /// </summary>
    private string? PeriodRefusal()
    {
        if (this._End < this._Begin)
        {
            return this.L["PeriodReversed"].Value;
        }

        // The limit is inclusive of MaxMonths whole months: starting January 1, the last accepted
        // end is January 31 of the following year (13 months); one more day is refused.
        return this._End > this._Begin.AddMonths(MaxMonths).AddDays(-1) ? this.L["PeriodTooLong", MaxMonths].Value : null;
    }

    /// <summary>
    /// Downloads the generated file.
    /// </summary>
    private async Task DownloadAsync()
    {
        this._Busy = true;
        ApiResult<RunAccountingExportResult> result = await this.ExportService.GetFileAsync(this._Begin, this._End, this._Cancellation.Token, this._Profile, this._Model?.Nom);
        this._Busy = false;
        if (result.IsSuccess)
        {
            if (result.Data?.Content is not null)
            {
                // The sidecar file is delivered only after the main file and only when both its
                // name and content are non-empty.
                await this.FileDelivery.DeliverAsync(result.Data.FileName, result.Data.Content, "text/plain", this._Cancellation.Token);
                if (!string.IsNullOrEmpty(result.Data.SidecarFileName) && !string.IsNullOrEmpty(result.Data.SidecarContent))
                {
                    await this.FileDelivery.DeliverAsync(result.Data.SidecarFileName, Encoding.UTF8.GetBytes(result.Data.SidecarContent), "text/plain", this._Cancellation.Token);
                }

                // An unbalanced file is still delivered; the control messages are shown as a
                // warning afterwards.
                if (!result.Data.Balanced)
                {
                    this.Snackbar.Add(this.L["Unbalanced", string.Join(" ; ", result.Data.Controls ?? [])], Severity.Warning);
                }

                return;
            }
        }

        // A success without content also lands here, showing the controls when the server gave no
        // error message.
        this.Snackbar.Add(this.L["Error", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Join(" ; ", result.Data?.Controls ?? [])], Severity.Warning);
    }

    /// <summary>
    /// Sends the automatic file.
    /// </summary>
    private async Task SendAsync()
    {
        // The prompt is pre-filled from the loaded month state first, then from the preview; a
        // cancelled prompt returns null and sends nothing.
        string? to = await TextPromptDialog.AskAsync(this.DialogService, this.L["Send"], this.L["MailTo"], this._CabinetMails ?? this._Preview?.CabinetMails ?? string.Empty);
        if (to is null)
        {
            return;
        }

        this._Busy = true;
        ApiResult<SendAccountingExportResult> result = await this.ExportService.SendFileAsync(this._Begin, this._End, this._Cancellation.Token, this._Profile, this._Model?.Nom, to);
        this._Busy = false;
        if (result.IsSuccess && result.Data is not null)
        {
            this.Snackbar.Add(this.L["Sent", string.Join(", ", result.Data.To ?? []), result.Data.FileName ?? string.Empty], Severity.Success);
            // Only the state is reloaded, so a displayed preview stays while the badge shows the
            // new send.
            await this.LoadStateAsync();
        }
        else
        {
            this.Snackbar.Add(this.L["Error", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty], Severity.Warning);
        }
    }

    /// <summary>
    /// Opens the model creation or edition dialog then persists the entity, on the server module, one model equals one entity revision.
    /// </summary>
    private async Task SaveModelAsync(AccountingExportModelSummary? existing)
    {
        SaveAccountingExportModelRequest? request = await AccountingModelDialog.AskAsync(this.DialogService, existing, this._Models);
        if (request is null)
        {
            return;
        }

        this._Busy = true;
        ApiResult<AccountingExportModelSummary> result = await this.ExportService.SaveModelAsync(request, this._Cancellation.Token);
        this._Busy = false;
        if (result is not { IsSuccess: true, Data: { } saved })
        {
            this.Snackbar.Add(this.ModelRefusal(result.ErrorMessage), Severity.Warning);
            return;
        }

        // A saved model replaces the entry with the same name; a new model, or one not found by
        // name, is appended.
        int index = existing is null ? -1 : this._Models!.FindIndex(model => model.Nom == existing.Nom);
        if (index >= 0)
        {
            this._Models![index] = saved;
        }
        else
        {
            this._Models!.Add(saved);
        }

        this._Model = saved;
        this.Snackbar.Add(this.L["ModelSaved", saved.Nom], Severity.Success);
        // Requesting automatic sending does not guarantee it; the saved model reports whether it
        // was actually enabled.
        if (request.EnvoiAuto.GetValueOrDefault() && !saved.EnvoiAuto)
        {
            this.Snackbar.Add(this.L["AutoSendNotApplied"], Severity.Warning);
        }

        await this.ChangedAsync();
    }

    /// <summary>
    /// Deletes a model that was never run, the server refuses one that already has runs.
    /// </summary>
    private async Task DeleteModelAsync(AccountingExportModelSummary model)
    {
        if (await this.DialogService.ShowMessageBoxAsync(this.L["Confirm"], this.L["ModelDeleteConfirm", model.Nom], this.L["Yes"], null, this.L["No"]) != true)
        {
            return;
        }

        this._Busy = true;
        ApiResult<AccountingExportModelSummary[]> result = await this.ExportService.DeleteModelAsync(model.Nom, this._Cancellation.Token);
        // An empty remaining list triggers a fresh listing so the page sees the server state after
        // the last model is gone.
        if (result is { IsSuccess: true, Data.Length: 0 })
        {
            // Deleting the last model resets the selection and the per-schema state applies again.
            result = await this.ExportService.ListModelsAsync(this._Cancellation.Token);
        }

        this._Busy = false;
        if (result is not { IsSuccess: true, Data: { } remaining })
        {
            this.Snackbar.Add(this.ModelRefusal(result.ErrorMessage), Severity.Warning);
            return;
        }

        // The index is taken before the list is replaced so the selection stays near the deleted
        // model, clamped to the new last entry.
        int index = this._Models!.IndexOf(model);
        this._Models = [.. remaining];
        // With no models left the selection is null and the screen falls back to profiles on the
        // next render.
        this._Model = this._Models.Count == 0 ? null : this._Models[Math.Clamp(index, 0, this._Models.Count - 1)];
        this.Snackbar.Add(this.L["ModelDeleted", model.Nom], Severity.Success);
        await this.ChangedAsync();
    }

    /// <summary>
    /// An environment whose API predates the models contract gets a message that says so, the edit screen must not look broken.
    /// </summary>
    private string ModelRefusal(string? error)
        => LoadErrors.IsRouteMissing(error) ? this.L["PosRouteMissing"] : ApiMessages.RefusalText(error, this.L["Error", string.Empty]);

    /// <summary>
    /// Cancels the calls in progress.
    /// </summary>
    public void Dispose()
    {
        // Cancelling the page source also cancels any linked preview before both are disposed.
        this._Cancellation.Cancel();
        this._PreviewCancellation?.Dispose();
        this._Cancellation.Dispose();
    }
}
