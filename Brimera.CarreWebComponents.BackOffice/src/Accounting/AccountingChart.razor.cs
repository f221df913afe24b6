/*
 * Shows the accounting plan returned by the export service and lets an administrator revise
 * account numbers, reset them, apply a business profile, or export and import the plan as JSON.
 * Loading fills _Plan, and the two tables are rebuilt from it on every render. Number edits wait
 * in _Pending until SaveAsync sends them. Save, reset and profile changes all go through
 * ChangeAsync, which clears _Pending and reloads on success. Import asks the server to validate
 * the file, asks the user to confirm, then imports and reloads, with the outcome kept in _Result
 * for an alert.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Accounting.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Accounting;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounting;

/// <summary>
/// Page d'édition du plan comptable : une carte ouverte en édition directe,
/// un numéro de compte par clic, sauvegardé à la demande.
/// </summary>
[Authorize]
[Route("/accounting-plan")]
public class AccountingChart : ComponentBase, IDisposable
{
    [Inject] private IStringLocalizer<AccountingText> L { get; set; } = null!;
    [Inject] private AccountingExportService ExportService { get; set; } = null!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Le rôle est résolu à la demande : son absence ne doit pas empêcher
    /// de lire le plan.
    /// </summary>
    [Inject] private IServiceProvider Services { get; set; } = null!;

    /// <summary>
    /// Mise à disposition du fichier exporté (<see cref="IFileDelivery"/>).
    /// </summary>
    [Inject] private IFileDelivery FileDelivery { get; set; } = null!;

    /// <summary>
    /// Every service call shares this token, and Dispose cancels it. LoadAsync swallows the
    /// resulting OperationCanceledException.
    /// </summary>
    private readonly CancellationTokenSource _Cancellation = new();
    /// <summary>
    /// Null until the first successful load. A failed reload sets _Error but leaves the previously
    /// loaded plan here.
    /// </summary>
    private AccountingPlan? _Plan;
    private bool _Loading = true;
    /// <summary>Modifications en cours : compte canonique vers numéro révisé.</summary>
    private readonly Dictionary<string, string> _Pending = [];
    /// <summary>
    /// True while a server call runs. It disables the action buttons and shows the progress bar,
    /// but it is not a lock.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Set once at initialisation. Every editing entry point and every admin control checks it.
    /// </summary>
    private bool _IsAdmin;
    /// <summary>
    /// Null when the last load succeeded. Otherwise it holds a localised message passed to
    /// CallState.
    /// </summary>
    private string? _Error;

    protected override async Task OnInitializedAsync()
    {
        // Le plan est lisible à qui ouvre la page ; seul l'administrateur
        // peut le modifier.
        var Role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
        // The role is resolved before the first load, so _IsAdmin is already set when the plan is
        // first rendered.
        _IsAdmin = Role is not null && await Role.IsAdminAsync();
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        // Error is cleared before the request, so a retry that succeeds leaves no stale message.
        _Loading = true;
        _Error = null;
        try
        {
            ApiResult<AccountingPlan>? Result = await ExportService.GetPlanAsync(_Cancellation.Token);
            // A result counts as loaded only when it exists, reports success and carries data.
            // Anything else falls through to the error branch.
            if (Result is not null && Result.IsSuccess && Result.Data is not null)
            {
                _Plan = Result.Data;
                return;
            }
            // Chooses between a dedicated missing-route message and the general plan error. The
            // general error embeds the refusal text built from the server message, which may be
            // null.
            _Error = LoadErrors.IsRouteMissing(Result?.ErrorMessage)
                ? L["PosRouteMissing"]
                : L["PlanError", ApiMessages.RefusalText(Result?.ErrorMessage)];
        }
        catch (OperationCanceledException) { return; }
        finally
        {
            // Runs on success, on error and on cancellation, so the loading state never sticks.
            _Loading = false;
        }
    }

    /// <summary>
    /// Builds the caption from profile and version, then adds either the shipped label or the
    /// changed label. The changed label carries the author (empty when null) and the date in the
    /// current culture's short date format.
    /// </summary>
    private string Subtitle(AccountingPlan plan) => L["PlanSubtitle",
        plan.Summary.Profil, plan.Summary.Version,
        plan.Summary.Livre ? L["PlanShipped"].Value : L["PlanChanged", plan.Summary.Auteur ?? string.Empty, plan.Summary.Date.ToString("d", System.Globalization.CultureInfo.CurrentCulture)].Value];

    /// <summary>Une ligne du plan : une catégorie du chart.</summary>
    private sealed record PlanRow(string Code, string Label, string Nature, string? Number, string? Habitual);

    /// <summary>
    /// 2 * 1024 * 1024 = 2,097,152 bytes, the cap passed to OpenReadStream for an imported file.
    /// </summary>
    private const long MaxSettingsBytes = 2 * 1024 * 1024;
    /// <summary>
    /// Outcome of the last import attempt. It stays on screen until the alert is closed or a new
    /// import starts.
    /// </summary>
    private ImportOutcome? _Result;
    private sealed record ImportOutcome(bool Ok, string Message, IReadOnlyList<string> Details);

    /// <summary>
    /// Finds the plan account whose Code matches, falling back to the code when it has no label. A
    /// null or unknown code yields null, which NumberText renders as empty text.
    /// </summary>
    private static PlanRow? AccountOf(AccountingPlan plan, string? code)
        => plan.Mapping.Comptes
            .Where(A => A.Code == code)
            .Select(A => new PlanRow(A.Code, A.Libelle ?? A.Code, A.Nature, A.Numero, null))
            .FirstOrDefault();

    /// <summary>
    /// Starts with one row per plan account, keeping its saved number. It then appends catalogue
    /// categories the plan lacks.
    /// </summary>
    private static List<PlanRow> Rows(AccountingPlan plan)
    {
        List<PlanRow> Rows = [.. plan.Mapping.Comptes
            .Select(A => new PlanRow(A.Code, A.Libelle ?? A.Code, A.Nature, A.Numero, null))];

        // Les catégories du chart absentes du plan sont proposées par leur
        // numéro habituel, sans forcer le choix.
        foreach (ExportCategoryAccounts.Definition Definition in ExportCategoryAccounts.All
            .Where(D => plan.Mapping.Comptes.All(A => A.Code != D.Code)))
        {
            // A missing category is offered only when its BaseCode account exists in the plan with
            // a number. For example, if the base account has Numero 7071, the new row gets Number
            // null and Habitual 7071.
            string? Habitual = plan.Mapping.Comptes.FirstOrDefault(A => A.Code == Definition.BaseCode)?.Numero;
            if (Habitual is not null)
                Rows.Add(new PlanRow(Definition.Code, Definition.Libelle, Definition.Nature, null, Habitual));
        }
        return Rows;
    }

    private string NumberText(PlanRow? row)
    {
        if (row is null) return string.Empty;
        // Rows whose number the editor classes as auxiliary show a fixed label instead of a
        // number. EditAsync refuses to edit them.
        if (ExportMappingAccountsEditor.IsAuxiliary(row.Number))
            return L["PlanAuxiliary"].Value;
        // A pending revision takes precedence over the saved number and is marked as modified.
        if (_Pending.TryGetValue(row.Code, out string? Pending))
            return Pending + " " + L["PlanModified"];
        // Because ?? binds looser than +, a saved number is shown bare. Only a missing number
        // falls back to the habitual value plus its marker, e.g. "7071 " followed by the habitual
        // label.
        return row.Number ?? row.Habitual + " " + L["PlanHabitual"];
    }

    /// <summary>Ouvre la carte : le clic est l'édition.</summary>
    private async Task EditAsync(PlanRow row)
    {
        // Rows are clickable for everyone, so the admin check lives here. Busy and auxiliary rows
        // are ignored too.
        if (!_IsAdmin || _Busy || row is null || ExportMappingAccountsEditor.IsAuxiliary(row.Number)) return;
        // The dialog starts from the pending value, then the saved number, then the habitual
        // number, then an empty string.
        string Current = _Pending.TryGetValue(row.Code, out string? Pending) ? Pending : row.Number ?? row.Habitual ?? string.Empty;
        string? Value = await AccountNumberDialog.AskAsync(DialogService, row.Label, row.Nature, Current);
        // A null answer leaves _Pending untouched.
        if (Value is null) return;
        // Typing back the saved number drops the revision instead of storing a no-op. Rows with no
        // saved number keep any answer, including the habitual one.
        if (Value == row.Number)
            _Pending.Remove(row.Code);
        else
            _Pending[row.Code] = Value;
    }

    /// <summary>Enregistre les révisions : une version nouvelle.</summary>
    private async Task SaveAsync()
    {
        // Copied to a local so the lambda below captures a non-null plan.
        AccountingPlan? Plan = _Plan;
        if (Plan is null || _Pending.Count == 0) return;

        // Sends the pending dictionary itself, keyed by account code. ChangeAsync clears it only
        // after the server reports success.
        await ChangeAsync(() => ExportService.SaveAccountNumbersAsync(Plan.Summary.Profil, _Pending, _Cancellation.Token),
            Version => L["PlanSaved", Version].Value);
    }

    /// <summary>
    /// Passe du plan à la vue précédente ; une modification en cours ne part
    /// pas sans confirmation.
    /// </summary>
    private async Task LeaveAsync()
    {
        // ShowMessageBoxAsync returns null when the box is dismissed, so anything other than an
        // explicit yes keeps the user on the page. With nothing pending, it navigates back without
        // asking.
        if (_Pending.Count > 0 && await DialogService.ShowMessageBoxAsync(
                L["Confirm"], L["PlanLeaveConfirm", _Pending.Count],
                yesText: L["Yes"], cancelText: L["No"]) != true) return;
        await BackOfficeNavigation.BackAsync(Navigation);
    }

    /// <summary>
    /// Ramène le plan du profil à ses numéros d'origine : une version, les
    /// comptes personnalisés partent avec les autres.
    /// </summary>
    private async Task ResetAsync()
    {
        // A reset is offered even with nothing pending. The confirmation names the profile and the
        // next version number.
        AccountingPlan? Plan = _Plan;
        if (Plan is null || await DialogService.ShowMessageBoxAsync(
                L["Confirm"], L["PlanResetConfirm", Plan.Summary.Profil, Plan.Summary.Version + 1] + PendingLost,
                yesText: L["Yes"], cancelText: L["No"]) != true) return;

        await ChangeAsync(() => ExportService.ResetAccountsToDefaultAsync(Plan.Summary.Profil, _Cancellation.Token),
            Version => Version == 0 ? L["PlanResetNothing"].Value : L["PlanResetDone", Version].Value);
    }

    /// <summary>
    /// Empty without pending revisions. Otherwise it is a space plus the warning, appended to each
    /// confirmation that would discard them.
    /// </summary>
    private string PendingLost => _Pending.Count == 0 ? string.Empty : " " + L["PlanPendingLost"];

    /// <summary>
    /// Applique un profil d'activité au plan : une version nouvelle.
    /// </summary>
    private async Task ApplyProfileAsync(BusinessAccountProfile profile)
    {
        AccountingPlan? Plan = _Plan;
        if (Plan is null) return;

        // Applying the profile already on the plan only shows an info message, with no dialog or
        // call.
        if (Plan.BusinessProfile?.Code == profile.Code)
        {
            Snackbar.Add(L["PlanProfileNothing", profile.Name], Severity.Info);
            return;
        }

        // Duplicate numbers are removed before joining, so the confirmation lists each account
        // number once, separated by ", ".
        string Accounts = string.Join(", ", profile.Accounts.Select(A => A.Number).Distinct());
        if (await DialogService.ShowMessageBoxAsync(
                L["Confirm"], L["PlanProfileConfirm", profile.Name, Accounts, Plan.Summary.Profil, Plan.Summary.Version + 1] + PendingLost,
                yesText: L["Yes"], cancelText: L["No"]) != true) return;

        await ChangeAsync(() => ExportService.ApplyBusinessProfileAsync(Plan.Summary.Profil, profile.Code, _Cancellation.Token),
            Version => Version == 0 ? L["PlanProfileNothing", profile.Name].Value : L["PlanProfileDone", profile.Name, Version].Value);
    }

    /// <summary>Exporte le plan du profil, les numéros personnalisés compris.</summary>
    private async Task ExportSettingsAsync()
    {
        AccountingPlan? Plan = _Plan;
        if (Plan is null) return;

        _Busy = true;
        // Requests the mapping of the current profile, passing 0 as the second argument. The busy
        // flag covers only this call.
        ApiResult<GetExportMappingResponse>? Result = await ExportService.GetMappingAsync(Plan.Summary.Profil, 0, _Cancellation.Token);
        _Busy = false;

        // A success without JSON is treated like a failure and only shows a warning.
        if (Result is null || !Result.IsSuccess || Result.Data?.Json is null)
        {
            Snackbar.Add(L["PlanError", ApiMessages.RefusalText(Result?.ErrorMessage)], Severity.Warning);
            return;
        }

        (string FileName, byte[] Bytes) = AccountingExportService.MappingFile(Result.Data);
        // The file built by MappingFile is handed to the delivery service as application/json.
        await FileDelivery.DeliverAsync(FileName, Bytes, "application/json", _Cancellation.Token);
    }

    /// <summary>
    /// Importe le fichier choisi : le serveur l'analyse d'abord, un JSON
    /// refusé n'est jamais installé.
    /// </summary>
    private async Task ImportSettingsAsync(IBrowserFile file)
    {
        // Also rejected here for non-admins, even though the picker is rendered only for them.
        if (file is null || !_IsAdmin) return;
        // Clears the previous outcome so its alert disappears while this file is processed.
        _Result = null;

        string Json;
        try
        {
            using MemoryStream Memory = new();
            // The stream is capped at MaxSettingsBytes. Both streams are disposed when the block
            // ends.
            await using Stream Stream = file.OpenReadStream(MaxSettingsBytes, _Cancellation.Token);
            await Stream.CopyToAsync(Memory, _Cancellation.Token);
            // ReadMappingText turns the raw bytes into the JSON text that validation and import
            // both send.
            Json = AccountingExportService.ReadMappingText(Memory.ToArray());
        }
        catch (Exception Exception) when (Exception is IOException or System.Text.DecoderFallbackException)
        {
            // Decoding failures get a fixed not-UTF-8 text. Other I/O failures show the exception
            // message.
            _Result = new(false,
                L["PlanFileUnreadable", Exception is System.Text.DecoderFallbackException ? L["PlanFileNotUtf8"].Value : Exception.Message],
                Array.Empty<string>());
            return;
        }

        _Busy = true;
        // Validation only analyses the file. Nothing is installed before the confirmation below.
        ApiResult<ExportMappingValidationResult>? Validation = await ExportService.ValidateMappingAsync(Json, _Cancellation.Token);
        _Busy = false;

        // A missing or failed validation response is reported without details.
        if (Validation is null || !Validation.IsSuccess || Validation.Data is null)
        {
            _Result = new(false, L["PlanImportImpossible", ApiMessages.RefusalText(Validation?.ErrorMessage)], Array.Empty<string>());
            return;
        }

        // Computed before the validity check so both the refusal and the cancellation carry the
        // server's errors and warnings.
        IReadOnlyList<string> Notes = Details(Validation.Data);
        if (!Validation.Data.IsValid)
        {
            _Result = new(false, L["PlanImportRefused"], Notes);
            return;
        }

        // The confirmation shows the profile and version read from the file and the number of
        // warnings.
        if (await DialogService.ShowMessageBoxAsync(
                L["Confirm"], L["PlanImportConfirm", Validation.Data.Profil, Validation.Data.Version, Validation.Data.Warnings.Count] + PendingLost,
                yesText: L["Yes"], cancelText: L["No"]) != true)
        {
            // Cancelling is reported as a success-coloured note, keeping the validation details
            // visible.
            _Result = new(true, L["PlanImportCancelled"], Notes);
            return;
        }

        _Busy = true;
        // The same JSON text is sent again, this time for the server to import.
        ApiResult<ExportMappingValidationResult>? Import = await ExportService.ImportMappingAsync(Json, _Cancellation.Token);
        _Busy = false;

        if (Import is null || !Import.IsSuccess || Import.Data is null)
        {
            _Result = new(false, L["PlanImportImpossible", ApiMessages.RefusalText(Import?.ErrorMessage)], Array.Empty<string>());
            return;
        }
        // The import must be both valid and activated. A valid file that was not activated gets
        // its own message, and an invalid one reuses the refusal message.
        if (!Import.Data.IsValid || !Import.Data.Activated)
        {
            _Result = new(false, Import.Data.IsValid ? L["PlanImportNotActivated"] : L["PlanImportRefused"], Details(Import.Data));
            return;
        }

        // Pending revisions were made against the replaced plan, so they are dropped before
        // reloading.
        _Pending.Clear();
        _Result = new(true, L["PlanImported", Import.Data.Profil, Import.Data.Version], Details(Import.Data));
        await LoadAsync();
    }

    private IReadOnlyList<string> Details(ExportMappingValidationResult result)
    {
        // Errors are listed first, unchanged, followed by each warning wrapped in the localised
        // warning text.
        IReadOnlyList<string> Details = [.. result.Errors, .. result.Warnings.Select(W => L["PlanWarning", W].Value)];
        return Details;
    }

    /// <summary>
    /// Passe le plan à une nouvelle version : enregistrement, remise à
    /// l'origine ou profil, avec les mêmes messages.
    /// </summary>
    private async Task ChangeAsync(Func<Task<ApiResult<int>>> change, Func<int, string> success)
    {
        // Shared by save, reset and profile application: toggles busy, runs the call, and reports
        // success or refusal in a snackbar.
        _Busy = true;
        ApiResult<int> Result = await change();
        _Busy = false;

        // Result is used without a null check, so the change delegates must return a result
        // object.
        if (Result.IsSuccess)
        {
            // Clearing happens before the reload, so the refreshed rows show no stale modified
            // markers.
            _Pending.Clear();
            // The returned integer is the new version. Each caller's success function formats it,
            // and some treat 0 as no change.
            Snackbar.Add(success(Result.Data), Severity.Success);
            await LoadAsync();
        }
        else
        {
            Snackbar.Add(L["PlanError", ApiMessages.RefusalText(Result.ErrorMessage)], Severity.Warning);
        }
    }

    public void Dispose()
    {
        // Cancelling first makes in-flight calls stop before the source is disposed.
        _Cancellation.Cancel();
        _Cancellation.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The browser title and the page header share the same localised title.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(Title => Title.AddContent(2, L["PlanTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(Content =>
        {
            Content.OpenComponent<PageHeader>(6);
            Content.AddComponentParameter(7, "Title", L["PlanTitle"].Value);
            Content.AddAttribute(8, "LeftSection", (RenderFragment)(Left =>
            {
                Left.OpenComponent<HeaderButton>(9);
                Left.AddComponentParameter(10, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
                Left.AddComponentParameter(11, "Label", L["Back"].Value);
                // The back button goes through LeaveAsync so pending revisions trigger a
                // confirmation.
                Left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, LeaveAsync));
                Left.CloseComponent();
            }));
            Content.AddAttribute(13, "RightSection", (RenderFragment)(Right =>
            {
                // The save button appears only when there is something to save, and its label
                // carries the pending count.
                if (_IsAdmin && _Pending.Count > 0)
                {
                    Right.OpenComponent<HeaderButton>(14);
                    Right.AddComponentParameter(15, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V7l-4-4zm-5 16c-1.66 0-3-1.34-3-3s1.34-3 3-3 3 1.34 3 3-1.34 3-3 3zm3-10H5V5h10v4z\"/>");
                    Right.AddComponentParameter(16, "Label", L["PlanSave", _Pending.Count].Value);
                    Right.AddComponentParameter(17, "Disabled", _Busy);
                    Right.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create(this, SaveAsync));
                    Right.CloseComponent();
                }
                // The options menu needs a loaded plan because reset and profile actions read its
                // profile and version.
                if (_IsAdmin && _Plan is not null)
                {
                    Right.OpenComponent<HeaderMenu>(19);
                    Right.AddComponentParameter(20, "Label", L["Options"].Value);
                    Right.AddAttribute(21, "ChildContent", (RenderFragment)(Menu =>
                    {
                        Menu.OpenComponent<HeaderMenuItem>(22);
                        Menu.AddComponentParameter(23, "Icon", "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><path d=\"M12,5V2L8,6l4,4V7c3.31,0,6,2.69,6,6c0,2.97-2.17,5.43-5,5.91v2.02c3.95-0.49,7-3.85,7-7.93C20,8.58,16.42,5,12,5z\"/><path d=\"M6,13c0-1.65,0.67-3.15,1.76-4.24L6.34,7.34C4.9,8.79,4,10.79,4,13c0,4.08,3.05,7.44,7,7.93v-2.02 C8.17,18.43,6,15.97,6,13z\"/></g></g>");
                        Menu.AddComponentParameter(24, "Label", L["PlanReset"].Value);
                        Menu.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, ResetAsync));
                        Menu.CloseComponent();

                        // One menu item per catalogue profile. The foreach variable is fresh each
                        // iteration, so each click handler applies its own profile.
                        foreach (BusinessAccountProfile Profile in BusinessAccountProfiles.All)
                        {
                            Menu.OpenComponent<HeaderMenuItem>(26);
                            Menu.AddComponentParameter(27, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g/><g><path d=\"M21.9,8.89l-1.05-4.37c-0.22-0.9-1-1.52-1.91-1.52H5.05C4.15,3,3.36,3.63,3.15,4.52L2.1,8.89 c-0.24,1.02-0.02,2.06,0.62,2.88C2.8,11.88,2.91,11.96,3,12.06V19c0,1.1,0.9,2,2,2h14c1.1,0,2-0.9,2-2v-6.94 c0.09-0.09,0.2-0.18,0.28-0.28C21.92,10.96,22.15,9.91,21.9,8.89z M18.91,4.99l1.05,4.37c0.1,0.42,0.01,0.84-0.25,1.17 C19.57,10.71,19.27,11,18.77,11c-0.61,0-1.14-0.49-1.21-1.14L16.98,5L18.91,4.99z M13,5h1.96l0.54,4.52 c0.05,0.39-0.07,0.78-0.33,1.07C14.95,10.85,14.63,11,14.22,11C13.55,11,13,10.41,13,9.69V5z M8.49,9.52L9.04,5H11v4.69 C11,10.41,10.45,11,9.71,11c-0.34,0-0.65-0.15-0.89-0.41C8.57,10.3,8.45,9.91,8.49,9.52z M4.04,9.36L5.05,5h1.97L6.44,9.86 C6.36,10.51,5.84,11,5.23,11c-0.49,0-0.8-0.29-0.93-0.47C4.03,10.21,3.94,9.78,4.04,9.36z M5,19v-6.03C5.08,12.98,5.15,13,5.23,13 c0.87,0,1.66-0.36,2.24-0.95c0.6,0.6,1.4,0.95,2.31,0.95c0.87,0,1.650-0.36,2.23-0.93c0.59,0.57,1.39,0.93,2.29,0.93 c0.84,0,1.64-0.35,2.24-0.95c0.58,0.59,1.37,0.95,2.24,0.95c0.08,0,0.15-0.02,0.23-0.03V19H5z\"/></g></g>".Replace("1.650", "1.65"));
                            Menu.AddComponentParameter(28, "Label", L["PlanProfileItem", Profile.Name].Value);
                            Menu.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create(this, () => ApplyProfileAsync(Profile)));
                            Menu.CloseComponent();
                        }
                    }));
                    Right.CloseComponent();
                }
            }));
            Content.CloseComponent();

            // An indeterminate bar is shown whenever _Busy is set.
            if (_Busy)
            {
                Content.OpenComponent<MudProgressLinear>(30);
                Content.AddComponentParameter(31, "Color", Color.Primary);
                Content.AddComponentParameter(32, "Indeterminate", true);
                Content.CloseComponent();
            }

            // Read into a local so the alert's child fragment uses the outcome captured at render
            // time.
            ImportOutcome? Result = _Result;
            if (Result is not null)
            {
                Content.OpenComponent<MudAlert>(33);
                Content.AddComponentParameter(34, "Severity", Result.Ok ? Severity.Success : Severity.Error);
                Content.AddComponentParameter(35, "Dense", true);
                Content.AddComponentParameter(36, "ShowCloseIcon", true);
                // Closing the alert clears _Result, which removes it on the next render.
                Content.AddComponentParameter(37, "CloseIconClicked", EventCallback.Factory.Create<MudAlert>(this, () => { _Result = null; }));
                Content.AddComponentParameter(38, "Class", "ma-2");
                Content.AddAttribute(39, "ChildContent", (RenderFragment)(Alert =>
                {
                    Alert.AddContent(40, Result.Message);
                    // The detail list is rendered only when errors or warnings exist.
                    if (Result.Details.Count > 0)
                    {
                        Alert.OpenElement(41, "ul");
                        Alert.AddAttribute(42, "class", "my-0 pl-4");
                        foreach (string Detail in Result.Details)
                        {
                            Alert.OpenElement(43, "li");
                            Alert.AddContent(44, Detail);
                            Alert.CloseElement();
                        }
                        Alert.CloseElement();
                    }
                }));
                Content.CloseComponent();
            }

            // CallState receives the loading and error state. The child content below still
            // returns nothing while no plan is loaded.
            Content.OpenComponent<CallState>(45);
            Content.AddComponentParameter(46, "Loading", _Loading);
            Content.AddComponentParameter(47, "Error", _Error);
            Content.AddAttribute(48, "ChildContent", (RenderFragment)(State =>
            {
                AccountingPlan? Plan = _Plan;
                if (Plan is null) return;

                State.OpenComponent<MudText>(49);
                State.AddComponentParameter(50, "Typo", Typo.caption);
                State.AddComponentParameter(51, "Class", "px-2 pt-1 mud-text-secondary");
                State.AddComponentParameter(52, "Style", "overflow-wrap: anywhere;");
                State.AddAttribute(53, "ChildContent", (RenderFragment)(Text =>
                {
                    Text.AddContent(54, Subtitle(Plan));
                    Text.AddMarkupContent(55, " · ");
                    // Falls back to the localised none text when the plan has no business profile.
                    Text.AddContent(56, L["PlanBusinessProfile", Plan.BusinessProfile?.Name ?? L["PlanNone"].Value].Value);
                }));
                State.CloseComponent();

                // Export and import buttons are built only for administrators.
                if (_IsAdmin)
                {
                    State.OpenComponent<MudStack>(57);
                    State.AddComponentParameter(58, "Row", true);
                    State.AddComponentParameter(59, "Wrap", (Wrap?)Wrap.Wrap);
                    State.AddComponentParameter(60, "Class", "px-2 py-1");
                    State.AddAttribute(61, "ChildContent", (RenderFragment)(Stack =>
                    {
                        Stack.OpenComponent<MudButton>(62);
                        Stack.AddComponentParameter(63, "Variant", Variant.Text);
                        Stack.AddComponentParameter(64, "Size", Size.Small);
                        Stack.AddComponentParameter(65, "StartIcon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>");
                        Stack.AddComponentParameter(66, "Disabled", _Busy);
                        Stack.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ExportSettingsAsync));
                        Stack.AddAttribute(68, "ChildContent", (RenderFragment)(Label => Label.AddContent(69, L["PlanExport"].Value)));
                        Stack.CloseComponent();

                        Stack.OpenComponent<MudFileUpload<IBrowserFile>>(71);
                        // Selecting a file triggers ImportSettingsAsync directly. The picker
                        // filters on .json only in the browser.
                        Stack.AddComponentParameter(72, "FilesChanged", EventCallback.Factory.Create<IBrowserFile>(this, ImportSettingsAsync));
                        Stack.AddComponentParameter(73, "Accept", ".json");
                        Stack.AddComponentParameter(74, "Disabled", _Busy);
                        // The custom content replaces the default picker with a button that opens
                        // the file dialog.
                        Stack.AddAttribute(75, "CustomContent", (RenderFragment<MudFileUpload<IBrowserFile>>)(Upload => Picker =>
                        {
                            Picker.OpenComponent<MudButton>(76);
                            Picker.AddComponentParameter(77, "Variant", Variant.Text);
                            Picker.AddComponentParameter(78, "Size", Size.Small);
                            Picker.AddComponentParameter(79, "StartIcon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M5,10h4v6h6v-6h4l-7-7L5,10z\"/></g>");
                            Picker.AddComponentParameter(80, "Disabled", _Busy);
                            Picker.AddComponentParameter(81, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Upload.OpenFilePickerAsync()));
                            Picker.AddAttribute(82, "ChildContent", (RenderFragment)(Label => Label.AddContent(83, L["PlanImport"].Value)));
                            Picker.CloseComponent();
                        }));
                        Stack.CloseComponent();
                    }));
                    State.CloseComponent();
                }

                State.OpenComponent<MudTable<PlanRow>>(84);
                // Rows(Plan) is recomputed on every render, so pending changes and reloads show
                // immediately.
                State.AddComponentParameter(85, "Items", Rows(Plan));
                State.AddComponentParameter(86, "Dense", true);
                State.AddComponentParameter(87, "Elevation", 0);
                State.AddComponentParameter(88, "RowsPerPage", 0);
                // Hover highlighting is limited to administrators, matching the check in
                // EditAsync.
                State.AddComponentParameter(89, "Hover", _IsAdmin);
                // Every row click is forwarded to EditAsync, which decides whether editing is
                // allowed.
                State.AddComponentParameter(90, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<PlanRow>>(this, Args => EditAsync(Args.Item!)));
                State.AddAttribute(91, "HeaderContent", (RenderFragment)(Header =>
                {
                    Header.OpenComponent<MudTh>(92);
                    Header.AddAttribute(93, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(94, L["PlanAccount"].Value)));
                    Header.CloseComponent();
                    Header.OpenComponent<MudTh>(96);
                    Header.AddAttribute(97, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(98, L["PlanNumber"].Value)));
                    Header.CloseComponent();
                    Header.OpenComponent<MudTh>(100);
                    Header.AddAttribute(101, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(102, L["PlanNature"].Value)));
                    Header.CloseComponent();
                }));
                State.AddAttribute(103, "RowTemplate", (RenderFragment<PlanRow>)(Row => Cells =>
                {
                    Cells.OpenComponent<MudTd>(104);
                    Cells.AddComponentParameter(105, "DataLabel", L["PlanAccount"].Value);
                    Cells.AddAttribute(106, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(107, Row.Label)));
                    Cells.CloseComponent();
                    Cells.OpenComponent<MudTd>(109);
                    Cells.AddComponentParameter(110, "DataLabel", L["PlanNumber"].Value);
                    Cells.AddComponentParameter(111, "Style", "white-space: nowrap;");
                    // The number cell uses NumberText, so pending, auxiliary and habitual states
                    // render the same way in both tables.
                    Cells.AddAttribute(112, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(113, NumberText(Row))));
                    Cells.CloseComponent();
                    Cells.OpenComponent<MudTd>(115);
                    Cells.AddComponentParameter(116, "DataLabel", L["PlanNature"].Value);
                    Cells.AddAttribute(117, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(118, Row.Nature)));
                    Cells.CloseComponent();
                }));
                State.CloseComponent();

                State.OpenComponent<MudText>(119);
                State.AddComponentParameter(120, "Typo", Typo.subtitle2);
                State.AddComponentParameter(121, "Class", "px-2 pt-2");
                State.AddAttribute(122, "ChildContent", (RenderFragment)(Text => Text.AddContent(123, L["PlanModes"].Value)));
                State.CloseComponent();

                // The second table lists the payment modes of the mapping, each pointing to an
                // account code.
                State.OpenComponent<MudTable<ExportModeAccount>>(125);
                State.AddComponentParameter(126, "Items", Plan.Mapping.Modes);
                State.AddComponentParameter(127, "Dense", true);
                State.AddComponentParameter(128, "Elevation", 0);
                State.AddComponentParameter(129, "RowsPerPage", 0);
                State.AddAttribute(130, "HeaderContent", (RenderFragment)(Header =>
                {
                    Header.OpenComponent<MudTh>(131);
                    Header.AddAttribute(132, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(133, L["PlanMode"].Value)));
                    Header.CloseComponent();
                    Header.OpenComponent<MudTh>(135);
                    Header.AddAttribute(136, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(137, L["PlanAccount"].Value)));
                    Header.CloseComponent();
                    Header.OpenComponent<MudTh>(139);
                    Header.AddAttribute(140, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(141, L["PlanNumber"].Value)));
                    Header.CloseComponent();
                }));
                State.AddAttribute(142, "RowTemplate", (RenderFragment<ExportModeAccount>)(Mode => Cells =>
                {
                    Cells.OpenComponent<MudTd>(143);
                    Cells.AddComponentParameter(144, "DataLabel", L["PlanMode"].Value);
                    // A mode type of "*" is shown with the localised catch-all label instead of
                    // the raw asterisk.
                    Cells.AddAttribute(145, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(146, Mode.Type == "*" ? L["PlanOtherModes"].Value : Mode.Type)));
                    Cells.CloseComponent();
                    Cells.OpenComponent<MudTd>(148);
                    Cells.AddComponentParameter(149, "DataLabel", L["PlanAccount"].Value);
                    // Shows the referenced account's label, or the raw code when the plan has no
                    // matching account.
                    Cells.AddAttribute(150, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(151, AccountOf(Plan, Mode.Compte)?.Label ?? Mode.Compte)));
                    Cells.CloseComponent();
                    Cells.OpenComponent<MudTd>(153);
                    Cells.AddComponentParameter(154, "DataLabel", L["PlanNumber"].Value);
                    Cells.AddComponentParameter(155, "Style", "white-space: nowrap;");
                    // A code missing from the plan yields null from AccountOf, and NumberText then
                    // shows an empty cell.
                    Cells.AddAttribute(156, "ChildContent", (RenderFragment)(Cell => Cell.AddContent(157, NumberText(AccountOf(Plan, Mode.Compte)))));
                    Cells.CloseComponent();
                }));
                State.CloseComponent();
            }));
            Content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
