/*
 * Runs a licence check for one POS machine and then either finishes, refreshes the licence from
 * the server, or offers to request a new one. Execute enters CheckLicenceUpdateAsync, which first
 * inspects the locally stored key and its remaining days. Force, a stored key that is not 32
 * characters, or a "Oui" to an expiry or absent-licence prompt all lead to TryUpdateLicenceAsync.
 * That method fetches the machine's licence through PosMachineService.GetLicence, validates it
 * with CheckLicence, saves it and replaces PosMachine, or routes failures to
 * ManageLicenceErrorAsync and RequestLicenceWorkFlow. Results reach the caller's callback through
 * FinalStep or CancelStep.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects.Licences;
using Brimera.TechnicalServices;
using Brimera.Objects;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class UpdateLicenceWorkFlow : BaseBusinessWorkFlow
{
    /// <summary>
    /// When true, CheckLicenceUpdateAsync skips the local key and expiry checks and goes straight
    /// to the server fetch in TryUpdateLicenceAsync.
    /// </summary>
    [ObservableProperty]
    bool force; // ✅ forcer la vérification de la licence

    /// <summary>
    /// When true, TryUpdateLicenceAsync fetches and saves without its informational dialogs; only
    /// the retry prompt on an API error can still appear.
    /// </summary>
    [ObservableProperty]
    bool quietMode; // ✅ mode silencieux

    /// <summary>
    /// Both objects are kept for the whole workflow; PosMachine is later overwritten by the machine
    /// returned from SavePosMachine.
    /// </summary>
    public UpdateLicenceWorkFlow(ViewModelService viewModelService, BaseBusinessPageViewModel viewModel, PosMachine posMachine) : base( viewModelService)
    {
        ViewModel = viewModel;
        PosMachine = posMachine;

    }
    public BaseBusinessPageViewModel ViewModel { get; private set; }
    public PosMachine PosMachine { get; private set; }

    /// <summary>
    /// The check is awaited here so that its own try/catch handles failures; the base class's
    /// callback is passed down unchanged to every later step.
    /// </summary>
    protected override async void Execute(Action<bool?> callback)
    { 
        await CheckLicenceUpdateAsync( callback);
    } 

    private async Task CheckLicenceUpdateAsync(Action<bool?>? callback)
    {
        try
        {
            string licenceKey = PosMachine.LicenceKey;

            if (Force)
            {
                TryUpdateLicenceAsync(callback);
                return;
            }

            // A stored key counts as usable only at exactly 32 characters; null, empty or any
            // other length falls to the else branch and fetches from the server without asking.
            if (!string.IsNullOrEmpty(licenceKey) && (licenceKey.Length == 32))
            {
                LicenceReader licenceReader = new LicenceReader(licenceKey);
                // A key whose ServiceId does not match this machine is treated like no licence at
                // all and leads to the "LICENCE ABSENTE" prompt below.
                if (licenceReader.IsValidServiceId(PosMachine.ServiceId))
                {
                    // Zero or negative RemainingDays means expired, and the message negates it, so
                    // RemainingDays = -3 shows "3 JOUR(S)" and 0 shows "0 JOUR(S)".
                    if (licenceReader.RemainingDays <= 0)
                    {
                        await ViewModelService.ShowConfirmDialog("INFORMATION", $"LICENCE EXPIRÉE DEPUIS {-licenceReader.RemainingDays} JOUR(S).\nMETTRE À JOUR LA LICENCE ?", string.Empty, "Non", "Oui", (confirm) =>
                        {
                            if (confirm ?? false)
                            {
                                TryUpdateLicenceAsync(callback);
                            }
                            else
                            {
                                CancelStep(callback);
                            }
                        });
                        // The dialog callback decides the next step, so returning here keeps
                        // FinalStep below from also running.
                        return;
                    }
                    else if (licenceReader.RemainingDays <= 5)
                    {
                        // Reached only when RemainingDays is above 0 and at most 5, for example 3,
                        // which warns that the till will be blocked in 3 days.
                        await ViewModelService.ShowConfirmDialog("INFORMATION", $"VOTRE LICENCE VA EXPIRER.\nVOTRE CAISSE SERA BLOQUÉE DANS {licenceReader.RemainingDays} JOUR(S).\nVÉRIFIER LA LICENCE ?", string.Empty, "Non", "Oui", (confirm) =>
                        {
                            if (confirm ?? false)
                            {
                                TryUpdateLicenceAsync(callback);
                            }
                            else
                            {
                                CancelStep(callback);
                            }
                        });
                        return;
                    }
                    // More than 5 remaining days on a matching key: the workflow finishes without
                    // any prompt or server call.
                    FinalStep(callback);
                }
                else
                {
                    await ViewModelService.ShowConfirmDialog("INFORMATION", "LICENCE ABSENTE.\nOBTENIR VOTRE LICENCE ?", string.Empty, "Non", "Oui", (confirm) =>
                    {
                        if (confirm ?? false)
                        {
                            TryUpdateLicenceAsync(callback);
                        }
                        else
                        {
                            CancelStep(callback);
                        }
                    });
                    return;
                }
            }
            else
            {
                TryUpdateLicenceAsync(callback);
            }
        }
        catch
        {
            // Any exception in the local check, such as one thrown while reading the key, shows a
            // failure message and cancels the workflow.
            await ViewModelService.DisplayInformationAsync("ÉCHEC DE LA VÉRIFICATION DE LICENCE");
            CancelStep(callback);
        }
    }
     
    /// <summary>
    /// Declared async void so dialog and retry callbacks can start it without awaiting; a retry
    /// re-enters the whole method, including the QuietMode branch.
    /// </summary>
    private async void TryUpdateLicenceAsync(Action<bool?>? callback)
    {
        if (QuietMode) // ✅ mode silencieux
        {
            try
            {
                // Whenever the server returns a machine, the current PosMachine is saved through
                // the API; CheckLicence runs but its result and error code do not change that.
                await CallApiAsync<PosMachine>(
                    () => ViewModelService.PosMachineService.GetLicence(PosMachine.PosMachineId),
                    nameof(TryUpdateLicenceAsync),
                    async (data) =>
                    {
                        if (data != null)
                        {
                            CheckLicence(data.LicenceKey, data.LicenceKeyExtension, out var errorCode);
                            await ViewModelService.PosMachineService.SavePosMachineApiAsync(PosMachine);
                        }
                    }, async (errorMessage, error) =>
                    {
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            ConfirmRetry(
                                AppRes.ConfirmRetry,
                                errorMessage,
                                error,
                                false,
                                (result) =>
                                {
                                    // A declined retry ends this branch without further calls.
                                    if (result ?? false)
                                    {
                                        TryUpdateLicenceAsync(callback);
                                    }
                                });
                        });
                    }, isBusy: true, busyMessage: AppRes.Processing);
            }
            catch
            {
                // ⛔ silencieux : on ne bloque rien
            }

            // Returning keeps quiet mode from falling through to the interactive path below.
            return;
        }

        // IsBusy is set before the call and cleared at the start of both the success and the error
        // handler.
        IsBusy = true;
        await CallApiAsync<PosMachine>(
            () => ViewModelService.PosMachineService.GetLicence(PosMachine.PosMachineId),
            nameof(TryUpdateLicenceAsync),
            async (data) =>
            {
                IsBusy = false;
                if (data != null)
                {
                    // Both keys are compared to the stored ones ignoring case, so a server key
                    // "ab…" against a stored "AB…" counts as unchanged; null against null also
                    // counts as equal.
                    bool keyChanged =
                        !string.Equals(data.LicenceKey, PosMachine.LicenceKey, StringComparison.OrdinalIgnoreCase) ||
                        !string.Equals(data.LicenceKeyExtension, PosMachine.LicenceKeyExtension, StringComparison.OrdinalIgnoreCase);

                    // Tested before keyChanged, so a response with both keys empty always gets
                    // this prompt, even when the stored keys are empty too.
                    if (string.IsNullOrEmpty(data.LicenceKey) &&
                        string.IsNullOrEmpty(data.LicenceKeyExtension))
                    {
                        await MainThread.InvokeOnMainThreadAsync(() =>
                            ViewModelService.ShowConfirmDialog("INFORMATION", "PAS DE NOUVELLE LICENCE. FAIRE UNE DEMANDE ?", string.Empty, "Non", "Oui", (confirm) =>
                            {
                                if (confirm ?? false)
                                {
                                    RequestLicenceAsync(callback);
                                }
                                else
                                {
                                    CancelStep(callback);
                                }
                            }));
                        return;
                    }

                    // The server holds exactly the keys already stored, so there is nothing to
                    // install and the user is offered a fresh request instead.
                    if (!keyChanged)
                    {
                        await MainThread.InvokeOnMainThreadAsync(() =>
                            ViewModelService.ShowConfirmDialog("INFORMATION", "PAS DE NOUVELLE LICENCE.\nFAIRE UNE DEMANDE ?", string.Empty, "Non", "Oui", (confirm) =>
                            {
                                if (confirm ?? false)
                                {
                                    RequestLicenceAsync(callback);
                                }
                                else
                                {
                                    CancelStep(callback);
                                }
                            }));
                        return;
                    }

                    // The new keys are validated against this machine's ServiceId before anything
                    // is saved; a failure leaves PosMachine untouched.
                    if (CheckLicence(data.LicenceKey, data.LicenceKeyExtension, out var errorCode))
                    {
                        // SavePosMachine hands back an empty PosMachine when the save returns
                        // nothing or fails, so the test below shows the success dialog only when
                        // the saved machine carries a key.
                        this.PosMachine = await SavePosMachine(data);

                        if (!string.IsNullOrEmpty(PosMachine.LicenceKey) ||
                            !string.IsNullOrEmpty(PosMachine.LicenceKeyExtension))
                        {
                            await MainThread.InvokeOnMainThreadAsync(() =>
                                ViewModelService.ShowInfoDialog("INFORMATION", "LICENCE MISE À JOUR", "OK", null));
                        }

                        FinalStep(callback);
                        return;
                    }

                    // Any rule CheckLicence rejected is turned into a user message and a follow-up
                    // choice.
                    await ManageLicenceErrorAsync(callback, errorCode);
                }
            },
            async (errorMessage, error) =>
            {
                IsBusy = false;
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        (result) =>
                        {
                            if (result ?? false)
                            {
                                TryUpdateLicenceAsync(callback);
                            }
                        });
                });
            }
        , isBusy: true, busyMessage: AppRes.Processing);
    }
     
    private async Task ManageLicenceErrorAsync(Action<bool?>? callback, LicenceErrorCode errorCode)
    {
        // Each error code maps to one message; codes not listed, including NoError and Other, get
        // the generic support message.
        string message = errorCode switch
        {
            LicenceErrorCode.Key1 or LicenceErrorCode.ServiceId1 => "LICENCE 1 INVALIDE.\nFAIRE UNE NOUVELLE DEMANDE ?",
            LicenceErrorCode.Key2 or LicenceErrorCode.ServiceId2 => "LICENCE 2 INVALIDE.\nFAIRE UNE NOUVELLE DEMANDE ?",
            LicenceErrorCode.BrimeraCode => "VEUILLEZ CHANGER L'BRIMERA CODE",
            LicenceErrorCode.BusinessIdentity => "INFORMATIONS INCOMPLÈTES.\nVÉRIFIER : RAISON SOCIALE, SIRET, VILLE",
            LicenceErrorCode.Reason => "RAISON DE DEMANDE INVALIDE. CONTACTER LE SUPPORT",
            _ => "ERREUR LICENCE. CONTACTER LE SUPPORT"
        };
        // Only key and ServiceId errors can be fixed by a new request, so only they offer one; the
        // remaining codes inform the user and cancel.
        if (errorCode == LicenceErrorCode.Key1 || errorCode == LicenceErrorCode.ServiceId1 ||
            errorCode == LicenceErrorCode.Key2 || errorCode == LicenceErrorCode.ServiceId2)
        {
            await ViewModelService.ShowConfirmDialog("INFORMATION", message, string.Empty, "Non", "Oui", (confirm) =>
            {
                if (confirm ?? false)
                {
                    RequestLicenceAsync(callback);
                }
                else
                {
                    CancelStep(callback);
                }
            });
        }
        else
        {
            await ViewModelService.ShowInfoDialog("INFORMATION", message, "OK", null);
            CancelStep(callback);
        }
    }

    /// <summary>
    /// Starts a RequestLicenceWorkFlow with this workflow as its third argument; when it reports
    /// true, a two-second popup confirms the request.
    /// </summary>
    private void RequestLicenceAsync(Action<bool?>? callback)
    {
        RequestLicenceWorkFlow licenceWorkFlow = new RequestLicenceWorkFlow( ViewModelService, PosMachine, this);
        licenceWorkFlow.Run((result) =>
        {
            if (result ?? false)
            {
                ViewModelService.ShowPopupAsync("Licence demandée", 2000, "#323232", "White");
            }
        });
    }

    /// <summary>
    /// Returns true only when key 1 is 32 characters, matches this machine's ServiceId and raises
    /// no Brimera code or business identity flag, and key 2 is either empty or 32 characters
    /// matching the same ServiceId. errorCode names the first rule that failed, in that order, and
    /// any exception from LicenceReader becomes Other.
    /// </summary>
    private bool CheckLicence(string licenceKey1, string licenceKey2, out LicenceErrorCode errorCode)
    {
        // Starts as NoError so that a fully valid pair returns true with NoError.
        errorCode = LicenceErrorCode.NoError; 
        try
        {
            // The null-conditional makes a null key compare null to 32, which is unequal, so null
            // is reported as Key1 instead of throwing.
            if (licenceKey1?.Length != 32)
            {
                errorCode = LicenceErrorCode.Key1;
                return false;
            }

            LicenceReader licenceReader = new LicenceReader(licenceKey1);


            if (!licenceReader.IsValidServiceId(PosMachine.ServiceId))
            {
                errorCode = LicenceErrorCode.ServiceId1;
                return false;
            }
            if (licenceReader.IsChangeBrimeraCodeRequired)
            {
                errorCode = LicenceErrorCode.BrimeraCode;
                return false;
            }
            if (licenceReader.IsBusinessIdentityError)
            {
                errorCode = LicenceErrorCode.BusinessIdentity;
                return false;
            }

            // Key 2 is optional: null or empty skips both of its checks, so a single valid key is
            // enough to pass.
            if (!string.IsNullOrEmpty(licenceKey2))
            {
                if (licenceKey2.Length != 32)
                {
                    errorCode = LicenceErrorCode.Key2;
                    return false;
                }

                LicenceReader licenceReader2 = new LicenceReader(licenceKey2);
                if (!licenceReader2.IsValidServiceId(PosMachine.ServiceId))
                {
                    errorCode = LicenceErrorCode.ServiceId2;
                    return false;
                }
            }
            return true;
        }
        catch
        {
            errorCode = LicenceErrorCode.Other;
            return false;
        }
    }

    /// <summary>
    /// Saves the given machine through the API and returns the server's copy; if the server returns
    /// nothing or the call fails, the new empty PosMachine created first is what the caller
    /// receives.
    /// </summary>
    private async Task<PosMachine> SavePosMachine(PosMachine posMachine)
    {
        PosMachine savedMachine = new PosMachine();
        await CallApiAsync<PosMachine>
        (
            () => ViewModelService.PosMachineService.SavePosMachineApiAsync(posMachine),
            nameof(SavePosMachine),
            (data) =>
            {
                if (data != null)
                {
                    savedMachine = data;
                }
            },
            (errorMessage, error) =>
            {
                // On failure the user is asked whether to retry, and a "yes" saves the same
                // machine again.
                ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    false,
                    async (result) =>
                    {
                        if (result ?? false)
                        {
                            await SavePosMachine(posMachine);
                        }
                    });
            },
             isBusy: true, busyMessage: AppRes.Processing);
        return savedMachine;
    }

    /// <summary>
    /// Fetches the licence record for the current PosMachineId and returns it, or an empty
    /// PosMachine when nothing came back; on failure the user may retry the fetch.
    /// </summary>
    private async Task<PosMachine> GetLicence(PosMachine posMachine)
    {
        PosMachine NewposMachine = new PosMachine();
        await CallApiAsync<PosMachine>
                  (
                      () => ViewModelService.PosMachineService.GetLicence(PosMachine.PosMachineId),
                      nameof(SavePosMachine),
                      (data) =>
                      {
                          if (data != null)
                          {
                              NewposMachine = data;
                          }
                      },
                      (errorMessage, error) =>
                      {
                          ConfirmRetry(
                              AppRes.ConfirmRetry,
                              errorMessage,
                              error,
                              false,
                              async (result) =>
                              {
                                  if (result ?? false)
                                  {
                                      await GetLicence(posMachine);
                                  }
                              });
                      },
                   isBusy: true, busyMessage: AppRes.Processing);
        return NewposMachine;
    }
}
