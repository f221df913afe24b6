/*
 * Shows a Z report in a full-screen dialog, either for one cash drawer or for a period, and lets
 * the user pick which report sections appear, export or mail the PDF, edit remarks, and transfer
 * the report to the hotel. ShowAsync opens the dialog and waits for it to close.
 * OnInitializedAsync stamps the request, works out the admin and transfer rights, then calls
 * LoadAsync. The options panel loads the Z configuration once on first open. SetOptionAsync then
 * changes a section, saves it, undoes the change if the save fails, and reloads the report if it
 * succeeds. Busy flags wrap each awaited call.
 */
using System;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Models;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
    [Authorize]
    public partial class ZReportDialog : ComponentBase
    {
        /// <summary>
        /// Both stay null until the options panel first loads successfully; SetOptionAsync
        /// dereferences them with !, so it must only run after ToggleOptionsAsync has filled them.
        /// </summary>
        private ZReportSystemConfigurationManager? _Manager;
        private ZReportSection? _Sections;
        private bool _OptionsOpen;
        private bool _SavingOptions;
        private bool _IsAdmin;
        private bool _CanTransferToHotel;
        private bool _Transferring;
        private ZReportResult? _Result;
        private bool _Exporting;
        private string? _Error;
        /// <summary>
        /// Starts true so the first render, before LoadAsync finishes, already counts as loading.
        /// </summary>
        private bool _Loading = true;

        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = default!;

        /// <summary>
        /// La requête à produire.
        /// </summary>
        [Parameter, EditorRequired]
        public ZReportRequest Request { get; set; } = default!;

        /// <summary>
        /// Le <c>CashDrawerReport</c> déclencheur, quand le rapport vient de la liste des Z : boutons tickets, remarques et transfert.
        /// </summary>
        [Parameter]
        public CashDrawerReport? Report { get; set; }

        /// <summary>
        /// Notifié quand le rapport a été modifié (remarques, transfert) pour que la page rafraîchisse la ligne de la liste.
        /// </summary>
        [Parameter]
        public Func<Task>? OnChanged { get; set; }

        /// <summary>
        /// Transfers the triggering report to the hotel and copies the returned flags onto it.
        /// </summary>
        private async Task TransferToHotelAsync()
        {
            // && binds tighter than ||, so the dialog returns at once without a Report, and asks
            // for confirmation only when the report is already transferred (IsPmsOK). The message
            // box answer is nullable; "is not true" treats a dismissed box the same as No.
            if (Report is null || Report.IsPmsOK &&
                (await DialogService.ShowMessageBoxAsync(L["Confirm"], L["TransferToHotelAgain"], L["Yes"], null, L["No"])) is not true)
            {
                return;
            }

            _Transferring = true;
            var transfer = await ZReportApi.TransferToHotelAsync(Report.CashDrawerCode, Report.ReportNumber);
            _Transferring = false;

            // A failed call or a success with no data leaves the report's flags untouched and
            // shows the 409 reason or the displayable message.
            if (!transfer.IsSuccess || transfer.Data is null)
            {
                Snackbar.Add(L["Error", Reason(transfer.ErrorMessage) ?? string.Empty], Severity.Warning);
                return;
            }

            // met à jour les drapeaux du rapport : transféré
            Report.xFlags = transfer.Data.xFlags;
            Snackbar.Add(L["TransferToHotelDone"], Severity.Success);

            if (OnChanged is not null)
            {
                await OnChanged();
            }
        }


        // ----- remarques (saisie réservée aux admins) -----

        private async Task EditRemarksAsync()
        {
            // Short-circuit order matters: the remarks dialog opens only when a Report exists, and
            // OnChanged runs only when that dialog returns true.
            if (Report is not null && await ZReportRemarksDialog.ShowAsync(DialogService, Report) && OnChanged is not null)
            {
                await OnChanged();
            }
        }

        // ----- ouverture -----

        /// <summary>
        /// Ouvre le rapport — Z de caisse (request.CashDrawerCode) ou rapport de période (request.BeginDate/EndDate).
        /// </summary>
        public static async Task ShowAsync(IDialogService dialogService, ZReportRequest request, string title, CashDrawerReport? report = null, Func<Task>? onChanged = null)
        {
            // Report and onChanged may be null; that is the case for period reports opened without
            // a list row.
            var parameters = new DialogParameters<ZReportDialog>
            {
                { x => x.Request, request },
                { x => x.Report, report },
                { x => x.OnChanged, onChanged }
            };
            var options = new DialogOptions { FullScreen = true, CloseOnEscapeKey = true };
            // Awaiting Result makes ShowAsync finish only when the dialog closes, so callers can
            // act after it.
            var reference = await dialogService.ShowAsync<ZReportDialog>(title, parameters, options);
            await reference.Result;
        }

        [Inject] private SalesOrderApiService SalesOrderApi { get; set; } = default!;
        /// <summary>
        /// Used to resolve IBackOfficeRole optionally; if no such service is registered, the user
        /// is treated as non-admin.
        /// </summary>
        [Inject] private IServiceProvider Services { get; set; } = default!;
        [Inject] private BackOfficeChanges Changes { get; set; } = default!;
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private IFileDelivery FileDelivery { get; set; } = default!;
        [Inject] private IPosContext PosContext { get; set; } = default!;
        [Inject] private ZReportApiService ZReportApi { get; set; } = default!;
        [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;


        /// <summary>
        /// The request is stamped before the first load, so every API call made with it, including
        /// PDF export and mail, carries the same user and machine name.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // id poste = nom du serveur.
            Request.RequestUserLogin = "WebUser";
            Request.RequestPosMachineName = PosContext.ServerMachineName;

            // Admin and hotel-transfer rights are only checked when a Report is given. The
            // property pattern makes a failed PMS status call or missing data count as "no
            // transfer".
            _IsAdmin = Report is not null && Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role && await role.IsAdminAsync();
            _CanTransferToHotel = Report is not null && (await SalesOrderApi.GetPmsStatusAsync()) is { IsSuccess: true, Data.ApaleoZTransfer: true };

            await LoadAsync();
        }

        /// <summary>
        /// Reloads the sections for the current Request; used at start and after every saved option
        /// change.
        /// </summary>
        private async Task LoadAsync()
        {
            _Loading = true;
            var result = await ZReportApi.GetZReportSectionsApiAsync(Request);
            // Result and error replace each other, so stale data is never shown next to a new
            // error.
            if (result.IsSuccess && result.Data is { } data)
            {
                _Result = data;
                _Error = null;
            }
            else
            {
                _Result = null;
                _Error = Reason(result.ErrorMessage);
            }
            _Loading = false;
        }

        // ----- options -----

        private async Task ToggleOptionsAsync()
        {
            // Closing the panel, or reopening it once _Manager exists, only flips the flag; the
            // configuration is fetched a single time and cached.
            _OptionsOpen = !_OptionsOpen;
            if (!_OptionsOpen || _Manager is not null)
            {
                return;
            }

            var state = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.ZReport.Code);
            // Handles a null response as well as a failed one. The panel is closed again and
            // _Manager stays null, so the next open retries the fetch.
            if (state?.IsSuccess is not true || state.Data is not { } configurationState)
            {
                _OptionsOpen = false;
                Snackbar.Add(L["Error", ApiMessages.ForDisplay(state?.ErrorMessage) ?? string.Empty], Severity.Warning);
                return;
            }

            _Manager = new ZReportSystemConfigurationManager(configurationState);
            // Only the sections for this request's report type are edited, for example the cash
            // fund sections when ZReportType is CashFundReport.
            _Sections = _Manager.Config.SectionsOf(Request.ZReportType);
        }

        /// <summary>
        /// Optimistic update: the section is changed before the save, so the checkbox reflects the
        /// choice while _SavingOptions is true.
        /// </summary>
        private async Task SetOptionAsync(ZOption option, bool value)
        {
            _SavingOptions = true;
            option.Set(_Sections!, value);
            // Synchronize is called after each change to _Sections, both before saving and after a
            // rollback, keeping _Manager consistent with the sections.
            _Manager!.Synchronize();

            var save = await ConfigApi.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState);
            _SavingOptions = false;
            if (!save.IsSuccess)
            {
                option.Set(_Sections!, !value); // échec : on annule le choix
                _Manager.Synchronize();
                Snackbar.Add(L["Error", ApiMessages.ForDisplay(save.ErrorMessage) ?? string.Empty], Severity.Warning);
                return;
            }

            Changes.Mark(ETransferConfigDataFlag.ZReport); // signale la modification de la configuration du Z
            // Reloads the report so it shows the section set that was just saved.
            await LoadAsync();
        }

        // 409 du rapport : la raison ; sinon le message affichable.
        private static string? Reason(string? error)
            => ApiResponseStatusCodes.GetReason(error, "409") ?? ApiMessages.ForDisplay(error);

        // Envoyer par mail le rapport PDF. Nom de fichier
        // = rapport-{n° Z ou date du jour}.pdf ; corps : CashDrawerCode + n° Z + date début.
        private Task MailAsync()
        {
            // ReportNumber "42" gives reference "42" and file "rapport-42.pdf"; without a number,
            // today's date in yyyy-MM-dd format is used. The body date uses yyyy/MM/dd instead,
            // from BeginDate or today.
            var reference = !string.IsNullOrEmpty(Request.ReportNumber) ? Request.ReportNumber : DateTime.Today.ToString("yyyy-MM-dd");
            var transferDate = (Request.BeginDate ?? DateTime.Today).ToString("yyyy/MM/dd");
            // The PDF is passed as a factory, so MailAttachmentDialog decides when to fetch it.
            return MailAttachmentDialog.ShowAsync(
                DialogService,
                () => ZReportApi.GetZReportPdfApiAsync(Request),
                L["MailZ"],
                L["MailSubject", Request.CashDrawerCode ?? string.Empty, reference],
                L["MailBody", Request.CashDrawerCode ?? string.Empty, reference, transferDate],
                $"rapport-{reference}.pdf",
                524288,
                null);
        }

        private async Task ExportPdfAsync()
        {
            _Exporting = true;
            var result = await ZReportApi.GetZReportPdfApiAsync(Request);
            // The list pattern needs at least one byte, so a null or empty PDF from a successful
            // call still goes to the error snackbar.
            if (result is { IsSuccess: true, Data: [_, ..] bytes })
            {
                // Same naming rule as MailAsync, so exported and mailed files share a name.
                var fileName = "rapport-" + (string.IsNullOrEmpty(Request.ReportNumber) ? DateTime.Today.ToString("yyyy-MM-dd") : Request.ReportNumber) + ".pdf";
                await FileDelivery.DeliverAsync(fileName, bytes, "application/pdf");
            }
            else
            {
                Snackbar.Add(L["Error", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty], Severity.Warning);
            }
            _Exporting = false;
        }

        /// <summary>
        /// One checkbox: Label is a localizer key, Get and Set read and write one flag of a
        /// ZReportSection, and Shown filters by report type. A null Shown means the option is shown
        /// for every type.
        /// </summary>
        private sealed record ZOption(string Label, Func<ZReportSection, bool> Get, Action<ZReportSection, bool> Set, Func<EZReportType, bool>? Shown = null);

        /// <summary>
        /// Groupes d'options (clés de libellés). « Déclaré » ne s'affiche pas pour un rapport
        /// de tickets remis ; « Fonds de caisse » seulement pour un rapport de fonds de caisse.
        /// </summary>
        private static readonly (string Title, ZOption[] Options)[] S_Groups =
        [
            ("OptGroupSales",
            [
                new ZOption("OptSalesPerPosMachine",    s => s.WithSalesPerPosMachineReport,            (s, v) => s.WithSalesPerPosMachineReport = v),
                new ZOption("OptSalesPerSalesType",     s => s.WithSalesPerSalesTypeReport,             (s, v) => s.WithSalesPerSalesTypeReport = v),
                new ZOption("OptTax",                   s => s.WithTaxReport,                            (s, v) => s.WithTaxReport = v),
                new ZOption("OptPlatform",              s => s.WithPlatformReport,                             (s, v) => s.WithPlatformReport = v),
                new ZOption("OptSalesDetail",           s => s.WithSalesDetailPerNameReport,            (s, v) => s.WithSalesDetailPerNameReport = v),
                new ZOption("OptCreditNotes",           s => s.WithEReportingCreditNotes,               (s, v) => s.WithEReportingCreditNotes = v)
            ]),
            ("OptGroupCashIn",
            [
                new ZOption("OptCashIn",                s => s.WithCashInPerPaymentTypeReport,          (s, v) => s.WithCashInPerPaymentTypeReport = v),
                new ZOption("OptDeposits",              s => s.WithDepositList,                         (s, v) => s.WithDepositList = v),
                new ZOption("OptDeclared",              s => s.WithCashInCashControlPerPaymentTypeReport, (s, v) => s.WithCashInCashControlPerPaymentTypeReport = v, Shown: t => t != EZReportType.RemittedTickets),
                new ZOption("OptCashFund",              s => s.WithCashFundReport,                         (s, v) => s.WithCashFundReport = v, Shown: t => t == EZReportType.CashFundReport),
                new ZOption("OptEReporting",            s => s.WithEReportingFlows,                    (s, v) => s.WithEReportingFlows = v)
            ]),
            ("OptGroupStats",
            [
                new ZOption("OptAbort",                 s => s.WithAbortReport,                         (s, v) => s.WithAbortReport = v),
                new ZOption("OptLost",                  s => s.WithLostReport,                          (s, v) => s.WithLostReport = v),
                new ZOption("OptFree",                  s => s.WithFreeReport,                          (s, v) => s.WithFreeReport = v),
                new ZOption("OptDiscount",              s => s.WithDiscountReport,                      (s, v) => s.WithDiscountReport = v),
                new ZOption("OptServiceRate",           s => s.WithServiceRateReport,                   (s, v) => s.WithServiceRateReport = v),
                new ZOption("OptReconciliation",        s => s.WithEReportingReconciliation,            (s, v) => s.WithEReportingReconciliation = v),
                new ZOption("OptOthers",                s => s.WithOthersReport,                        (s, v) => s.WithOthersReport = v)
            ])
        ];
    }
}
