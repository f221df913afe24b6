/*
 * Makes sure the cash fund is open before the workflow succeeds. It reads the fund state and
 * returns true at once if the fund is already opened. Otherwise it asks for the drawer amount,
 * confirms it and posts it to the opening API. Each step chains into the next through callbacks,
 * and a missing service, a failed read, a cancel or a refused opening ends with CancelStep.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace SelvoLio.ViewModels;

/// <summary>
/// Demande le fond de caisse physique d'ouverture avant d'autoriser les encaissements espèces. 
/// </summary>
public class OpenCashFundWorkflow : BaseBusinessWorkFlow
{
    private readonly BaseBusinessPageViewModel _PageViewModel;

    public OpenCashFundWorkflow(BaseBusinessPageViewModel pageViewModel)
        : base(pageViewModel.ViewModelService)
    {
        _PageViewModel = pageViewModel;
    }

    /// <summary> Toujours disponible. </summary>
    public static bool IsAvailable => true;

    /// <summary>
    /// Resolved from the MAUI service container on each access. It is null when there is no current
    /// application or no registration, which RunAsync turns into a cancel.
    /// </summary>
    private static CashFundApiService CashFundApi =>
        IPlatformApplication.Current?.Services.GetService<CashFundApiService>();

    protected override void OnIsBusyChanged(bool isBusy) => _PageViewModel.IsBusy = isBusy;

    protected override void Execute(Action<bool?> callback)
    {
        FireAndForget.Forget(RunAsync(callback), callback);
    }

    private async Task RunAsync(Action<bool?> callback)
    {
        CashFundApiService api = CashFundApi;
        if (api == null)
        {
            CancelStep(callback, "FOND DE CAISSE INDISPONIBLE SUR CET APPAREIL");
            return;
        }

        CashFund state = null;
        string error = null;
        // state stays null both on error and when no data is returned; on error, error holds the
        // message or "ERREUR".
        await CallApiAsync(() => api.GetStateApiAsync(), "Run", d => state = d, (message, _) => error = message ?? "ERREUR");
        if (state == null)
        {
            CancelStep(callback, "IMPOSSIBLE DE LIRE LE FOND DE CAISSE : " + error);
            return;
        }
        if (state.IsOpened)
        {
            callback(true);
            return;
        }

        // Prefills the prompt with the fund's ResumeValue at two decimals in the current culture,
        // e.g. 150.5 shows as "150,50" under a French culture. A null value leaves the input
        // empty.
        string initial = state.ResumeValue?.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
        AskAmount(api, initial, null, callback);
    }

    private void AskAmount(CashFundApiService api, string initialValue, string message, Action<bool?> callback)
    {
        ViewModelService.ShowNumericOverlayAsync(
            title: "FOND DE CAISSE D'OUVERTURE",
            message: message ?? "Montant des espèces dans le tiroir",
            callback: (dialogResult, value) =>
            {
                if (!dialogResult.GetValueOrDefault()) { CancelStep(callback); return; }

                // A missing or negative amount reopens the prompt with a hint and the same
                // prefill, so 0 is the lowest accepted fund.
                if (value == null || value < 0)
                {
                    AskAmount(api, initialValue, "Saisir un montant (0,00 si aucun fond)", callback);
                    return;
                }

                // Rounds to cents, away from zero at the midpoint, e.g. 12.345 becomes 12.35,
                // before confirmation and sending.
                FireAndForget.Forget(Confirm(api, Math.Round((decimal)value.Value, 2, MidpointRounding.AwayFromZero), callback), callback);
            },
            initialValue: initialValue,
            withDecimalChar: true);
    }

    private async Task Confirm(CashFundApiService api, decimal amount, Action<bool?> callback)
    {
        bool? confirmation = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "CONFIRMER", "Confirmer le fond de caisse d'ouverture : " + SystemConfig.FormatAmount(amount) + " ?", null, "Confirmer", "Annuler");
        if (confirmation != true)
        {
            CancelStep(callback);
            return;
        }

        string error = null;
        // Success is judged only by IsOpened on the returned fund; if no data is returned, opened
        // stays false.
        bool opened = false;
        await CallApiAsync(
            () => api.OpenApiAsync(amount, "OUVERTURE " + ViewModelService.PosMachineService.GetCurrentPosMachine().Name),
            "Confirm",
            data => opened = data.IsOpened,
            (message, _) => error = message ?? "ERREUR");

        if (!opened)
        {
            CancelStep(callback, "FOND DE CAISSE NON ENREGISTRÉ : " + error);
            return;
        }

        callback(true);
    }
}
