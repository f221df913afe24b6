/*
 * Supplies the state and helpers shared by business pages: the current and server POS machines
 * with their licences, a device-ownership check, and a wrapper around API calls. Loaded fills that
 * state from BusinessContext.Current and the PosMachineService. It then rebuilds licence readers
 * from machine keys, and it logs a key that cannot be read instead of throwing. CallApiAsync runs
 * the busy indicator around an API call, marks the server reachable on success, and sends the
 * outcome to a success or failure callback. ConfirmRetry and ConfirmRetryAbord build an error text
 * with Wi-Fi hints and report the user's answer through a callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using Brimera.Objects.Licences;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Classe de base du Page view model
    /// </summary>
    public abstract partial class BaseBusinessPageViewModel : BasePageViewModel
    {
        #region Properties
        /// <summary>
        /// Set once in the constructor. Every machine, licence, logger and dialog call below goes
        /// through it.
        /// </summary>
        protected readonly ViewModelService _ViewModelService;
        public ViewModelService ViewModelService { get { return _ViewModelService; } }

        #region OVERRIDES
        [ObservableProperty] private bool _IsEnabled = true;

        /// <summary>
        /// Also raises PropertyChanged for MachineName. MachineName reads SystemConfig.MachineName,
        /// and OnCurrentPosMachineChanged updates that value from this machine.
        /// </summary>
        [NotifyPropertyChangedFor(nameof(MachineName))]
        [ObservableProperty] private PosMachine _CurrentPosMachine;

        /// <summary>
        /// Starts as a reader built from an empty string, so the property holds an instance before
        /// Loaded. RefreshCurrentLicence replaces it when the current machine has a key.
        /// </summary>
        [ObservableProperty] private LicenceReader _CurrentLicence = new LicenceReader(string.Empty);
        [ObservableProperty] private PosMachine _ServerPosMachine;

        /// <summary>
        /// Loaded replaces this with the licence stored in BusinessContext. If that licence differs
        /// from the server machine's key, Loaded rebuilds it from the key.
        /// </summary>
        [ObservableProperty] private LicenceReader _ServerLicence = new LicenceReader(string.Empty);

        /// <summary>
        /// Generated hook that runs after CurrentPosMachine changes. A null machine sets the shared
        /// machine name to null.
        /// </summary>
        partial void OnCurrentPosMachineChanged(PosMachine? value)
        {
            SystemConfig.MachineName = value?.Name;
        }

        [ObservableProperty] public string _BusinessEntityName;
        #endregion
        #endregion


        #region Constructor 
        public BaseBusinessPageViewModel(ViewModelService viewModelService)
        {
            _ViewModelService = viewModelService;
        }
        #endregion

        #region Methods        
        /// <summary>
        /// Runs after BaseViewModel's dev-mode command has flipped IsViewModelNameVisible, so the
        /// dialog appears only when visibility was just switched on. The PosHostView check keeps
        /// the dialog off the host page, and the empty callback ignores whatever the user enters.
        /// </summary>
        protected override void OnDisplayViewModelName()
        {
            if (Shell.Current?.CurrentPage is PosHostView)
            {
                return;
            }
            if (IsViewModelNameVisible)
            {
                ViewModelService.ShowEntryInputDialog("ViewModel", null, ViewModelName, ESystemKeyboardType.Text, (bool? dialogResult, string value) => { });
            }
        }

        /// <summary>
        /// Order matters here. The server machine must be assigned before the licence comparison,
        /// and the current machine must be assigned before RefreshCurrentLicence reads its key.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            BusinessEntityName = BusinessContext.Current.BusinessEntityName;
            ServerPosMachine = BusinessContext.Current.ServerMachineTag as PosMachine;
            CurrentPosMachine = ViewModelService.PosMachineService.GetCurrentPosMachine();
            if (BusinessContext.Current.ServerMachineLicenceTag != null)
            {
                // The tag is cast directly, so whenever it is not null it must be a LicenceReader.
                ServerLicence = (LicenceReader)BusinessContext.Current.ServerMachineLicenceTag;
                // When the stored reader's encrypted text differs from the server machine's key,
                // the machine key wins. If that key cannot be read, the error is logged and the
                // reader from the tag is kept.
                if (ServerPosMachine != null && ServerLicence.EncrytedLicence != ServerPosMachine.LicenceKey)
                {
                    try
                    {
                        ServerLicence = new LicenceReader(ServerPosMachine.LicenceKey);
                    }
                    catch (Exception ex)
                    {
                        ViewModelService.Logger.LogError(ex, "Read license");
                    }
                }
            }
            RefreshCurrentLicence();
        }

        /// <summary>
        /// Leaves CurrentLicence unchanged when there is no machine, the machine has no key, or the
        /// key fails to read. A read failure is only logged.
        /// </summary>
        private void RefreshCurrentLicence()
        {
            if (CurrentPosMachine != null && CurrentPosMachine.LicenceKey != null)
            {
                try
                {
                    CurrentLicence = new LicenceReader(CurrentPosMachine.LicenceKey);
                }
                catch (Exception ex)
                {
                    ViewModelService.Logger.LogError(ex, "Read license");
                }
            }
        }

        /// <summary>
        /// Passing isBusy as false lets a caller that shows its own busy state keep it from being
        /// switched off here. Busy is cleared before the result is checked, so it also ends on
        /// failure. Only on success is the current machine read again from the service and its
        /// licence rebuilt.
        /// </summary>
        public async Task<bool> RefreshCurrentPosMachineAsync(bool isBusy = true)
        {
            if (isBusy)
                IsBusy = true;
            var apiResult = await ViewModelService.PosMachineService.GetPosMachineApiAsync(CurrentPosMachine);
            if (isBusy)
                IsBusy = false;
            if (apiResult.IsSuccess)
            {
                CurrentPosMachine = ViewModelService.PosMachineService.GetCurrentPosMachine();
                RefreshCurrentLicence();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the device id is empty, whatever the machine holds; otherwise the
        /// machine's BusinessDeviceId must be set and must equal the device id. Example: machine id
        /// X with device id X gives true. An empty machine id with device id X gives false. No
        /// current machine gives false before the device id is even read.
        /// </summary>
        public bool CheckDeviceOwnership()
        {
            if (CurrentPosMachine == null)
            {
                return false;
            }
            string deviceId = ViewModelService.MachineService.GetDeviceId();
            if (string.IsNullOrEmpty(deviceId))
            {
                return true;
            }
            if (string.IsNullOrEmpty(CurrentPosMachine.BusinessDeviceId))
            {
                return false;
            }
            if (CurrentPosMachine.BusinessDeviceId != deviceId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// These three overloads adapt async callbacks. Each callback's task is handed to
        /// FireAndForget.Forget rather than awaited, so CallApiAsync finishes without waiting for
        /// it. All of them lead into the Action-based overload.
        /// </summary>
        protected Task CallApiAsync<T>(Func<Task<ApiResult<T>>> apiCall, string callMethodName, Func<T, Task> onSuccess, Action<string?, Exception?> onFailure, bool? isBusy = true, string? busyMessage = null)
        {
            return CallApiAsync(apiCall, callMethodName, (data) => FireAndForget.Forget(onSuccess(data)), onFailure, isBusy, busyMessage);
        } 

        protected Task CallApiAsync<T>(Func<Task<ApiResult<T>>> apiCall, string callMethodName, Action<T> onSuccess, Func<string?, Exception?, Task> onFailure, bool? isBusy = true, string? busyMessage = null)
        {
            return CallApiAsync(apiCall, callMethodName, onSuccess, (errorMessage, error) => FireAndForget.Forget(onFailure(errorMessage, error)), isBusy, busyMessage);
        }
        protected Task CallApiAsync<T>(Func<Task<ApiResult<T>>> apiCall, string callMethodName, Func<T, Task> onSuccess, Func<string?, Exception?, Task> onFailure, bool? isBusy = true, string? busyMessage = null)
        {
            return CallApiAsync(apiCall, callMethodName, (data) => FireAndForget.Forget(onSuccess(data)), (errorMessage, error) => FireAndForget.Forget(onFailure(errorMessage, error)), isBusy, busyMessage);
        }
        /// <summary>
        /// Flow: optionally turn on the busy state, await the call, clear busy, then run onSuccess
        /// or onFailure, either of which may be null. A success whose Data is null goes to
        /// onFailure and is logged like an error.
        /// </summary>
        protected async Task CallApiAsync<T>(Func<Task<ApiResult<T>>> apiCall, string callMethodName, Action<T> onSuccess, Action<string?, Exception?> onFailure, bool? isBusy = true, string? busyMessage = null)
        {
            if (isBusy == true)
            {
                // BusyMessage is set before IsBusy because the IsBusy setter substitutes the
                // generic loading text only when the message is empty.
                BusyMessage = busyMessage ?? Resources.Languages.AppRes.Loading;
                IsBusy = true;
            }

            try
            {
                var apiResult = await apiCall();
                if (apiResult.IsSuccess)
                {
                    // Un appel API réussi signifie que le serveur est atteignable :
                    // remettre le bandeau "hors réseau" à zéro.
                    NetworkInfo?.RecordServerReachable();
                }
                // Busy is cleared only if this call turned it on and nothing else has cleared it
                // since. Setting IsBusy to false also blanks BusyMessage, so the message ends as
                // an empty string rather than null.
                if (isBusy == true && IsBusy == true)
                {
                    BusyMessage = null;
                    IsBusy = false;
                }
                if (apiResult.IsSuccess && apiResult.Data != null)
                {
                    onSuccess?.Invoke(apiResult.Data);
                }
                else
                {
                    ViewModelService.Logger.LogError(apiResult.Exception, $"{callMethodName}:{apiResult.ErrorMessage}");
                    onFailure?.Invoke(apiResult.ErrorMessage, apiResult.Exception);
                }
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions thrown by onSuccess or onFailure inside the
                // try block. For example, a throwing onSuccess leads to onFailure being called as
                // well.
                if (isBusy == true && IsBusy == true)
                {
                    IsBusy = false;
                    BusyMessage = null;
                }
                ViewModelService.Logger.LogError(ex, $"{callMethodName}:{ex.Message}");
                // Exception non rattrapée par ApiService : un message clair au lieu
                // de l'exception brute.
                onFailure?.Invoke(SelvoLio.TechnicalServices.NetworkFailure.Describe(ex), ex);
            }
        }

        /// <summary>
        /// Accès au service "réseau" (null si non enregistré) : accessible depuis
        /// les ViewModels/WorkFlows hérités de BaseBusinessPage.
        /// </summary>
        protected static SelvoLio.Services.INetworkInfoService? NetworkInfo
            => Microsoft.Maui.IPlatformApplication.Current?.Services
                .GetService<SelvoLio.Services.INetworkInfoService>();

        /// <summary>
        /// Indications de diagnostic réseau (Wi-Fi actuel + dernier Wi-Fi
        /// fonctionnel) ajoutées aux demandes de relance en cas d'erreur
        /// (chaîne vide en cas d'échec).
        /// </summary>
        private static string GetWifiHint()
        {
            try
            {
                // The NetworkInfo property resolves the service again on every access, so it is
                // read once into a local.
                var networkInfo = NetworkInfo;
                var current = networkInfo?.ReadCurrentSsid();
                var lastSsid = networkInfo?.LastWorkingWifiSsid;

                // Each hint line starts with a newline so it can be appended to the dialog text.
                // If the current SSID equals the last working one, only the current line is added.
                // If both are null, the result is empty.
                var hint = string.Empty;
                if (current != null)
                {
                    hint += "\n" + string.Format(SelvoLio.Resources.Languages.AppRes.WifiCurrent, current);
                }
                if (lastSsid != null && lastSsid != current)
                {
                    hint += "\n" + string.Format(SelvoLio.Resources.Languages.AppRes.WifiLastWorking, lastSsid);
                }
                return hint;
            }
            catch
            {
                // A failure while reading Wi-Fi data gives no hint, and the retry dialog is still
                // shown.
                return string.Empty;
            }
        }

        protected void ConfirmRetry(string? confirmRetryText, string? errorMessage, Exception? error, bool autoRetry, Func<bool?, Task> callback)
        {
            ConfirmRetry(confirmRetryText, errorMessage, error, autoRetry, (result) => FireAndForget.Forget(callback(result)));
        } 

        /// <summary>
        /// Returns at once, because the dialog task goes to FireAndForget.Forget. The user's answer
        /// arrives only through callback.
        /// </summary>
        protected void ConfirmRetry(string? confirmRetryText, string? errorMessage, Exception? error, bool autoRetry, Action<bool?> callback)
        {
            FireAndForget.Forget(ConfirmRetryAsync(confirmRetryText, errorMessage, error, autoRetry, callback));
        }

        private async Task ConfirmRetryAsync(string? confirmRetryText, string? errorMessage, Exception? error, bool autoRetry, Action<bool?> callback)
        {
            // The text is built as the prompt, then the error message on a new line, then the
            // Wi-Fi hint lines.
            var text = confirmRetryText ?? Resources.Languages.AppRes.ConfirmRetry;
            if (errorMessage != null)
            {
                text = text + "\n" + errorMessage;
            }

            // Indique si on a simplement changé de Wi-Fi entre-temps : dans ce cas un
            // simple "réessayer" suffit souvent.
            text = text + GetWifiHint();

            // The raw exception message is shown as detail only for errors that
            // NetworkFailure.IsNetwork does not class as network errors. The dialog result is
            // passed unchanged to callback.
            await ViewModelService.ShowConfirmDialog(
                Resources.Languages.AppRes.Confirm,
                text,
                SelvoLio.TechnicalServices.NetworkFailure.IsNetwork(error) ? null : error?.Message,
                Resources.Languages.AppRes.Cancel,
                Resources.Languages.AppRes.Retry,
                confirmResult => callback?.Invoke(confirmResult));
        }

        /// <summary>
        /// Works like ConfirmRetry but offers retry and abort as choices. Callback receives true
        /// for retry, false for abort, and null when the dialog is dismissed or returns no choice.
        /// </summary>
        protected void ConfirmRetryAbord(string? confirmRetryAbordText, string? errorMessage, Exception? error, Action<bool?> callback)
        {
            FireAndForget.Forget(ConfirmRetryAbordAsync(confirmRetryAbordText, errorMessage, error, callback));
        }

        private async Task ConfirmRetryAbordAsync(string? confirmRetryAbordText, string? errorMessage, Exception? error, Action<bool?> callback)
        {
            var text = confirmRetryAbordText ?? Resources.Languages.AppRes.ConfirmRetry;
            if (errorMessage != null)
            {
                text = text + "\n" + errorMessage;
            }

            // Indique si on a simplement changé de Wi-Fi entre-temps : dans ce cas un
            // simple "réessayer" suffit souvent.
            text = text + GetWifiHint();

            var items = new List<ChoiceItem>();
            // Tag holds the bool later cast and passed to callback. The retry choice's Value is
            // passed to ShowChoiceDialog alongside the list.
            var choice1 = new ChoiceItem { Value = "retry", Name = Resources.Languages.AppRes.Retry, Tag = true };
            var choice2 = new ChoiceItem { Value = "abord", Name = Resources.Languages.AppRes.AbordModification, Tag = false };
            items.Add(choice1);
            items.Add(choice2);
            
            await ViewModelService.ShowChoiceDialog(Resources.Languages.AppRes.Select, text, choice1.Value, items, 1, (bool? dialogResult, ChoiceItem? choice) =>
            {
                if (dialogResult == true && choice != null)
                {
                    callback?.Invoke((bool?)choice.Tag);
                }
                else
                {
                    callback?.Invoke(null);
                }
            });
        }
        #endregion
    }
}
