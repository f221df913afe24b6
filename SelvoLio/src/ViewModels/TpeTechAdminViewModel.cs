/*
 * Backs the technical admin page for the payment terminal. The constructor loads the terminal
 * configuration from the system configuration state service and corrects a few defaults.
 * Dialog-driven commands then edit connection and provider fields in place on the shared Manager
 * object. Six Is…Peripheric properties make the connection modes mutually exclusive by switching
 * flags on Manager, and for app-to-app Nepting a flag on SettingsService. The Nepting commands use
 * an optional INepService to log in, ping and run a test debit, and show each result in an info
 * dialog. Going back saves through an API call and asks retry, leave or stay when the save fails.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Services.Nepting;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Plugin.Maui.Biometric;
using System;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    public partial class TpeTechAdminViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Resolved with GetService, which returns null when INepService is not registered, so each
        /// Nepting command checks it before use.
        /// </summary>
        private readonly INepService? _NepService;

        #region Fields

        /// <summary>
        /// The generated IsWindows property raises change notification; nothing in this class
        /// assigns it.
        /// </summary>
        [ObservableProperty]
        private bool _IsWindows;

        /// <summary>
        /// Edited by SelectDataBits; it is read from the Peripheric of the TPE configuration,
        /// through a separate GetTpeSystemConfiguration call from the one that fills Manager.
        /// </summary>
        [ObservableProperty]
        private PosComPeripheric _PosComPeripheric;

        /// <summary>
        /// Holds the Peripheric and Options objects that every edit command and every mode property
        /// reads and writes directly.
        /// </summary>
        [ObservableProperty]
        private TpeSystemConfigurationStateManager _Manager;

        #endregion
        #region public Constructor

        public TpeTechAdminViewModel(ViewModelService viewModelService)
            : base(viewModelService)
        {
            // Because the service may be absent, the Nepting commands below return early rather
            // than throw.
            _NepService = viewModelService.ServiceProvider.GetService<INepService>();

            // Assigning the backing fields rather than the generated properties raises no change
            // notification during construction.
            _PosComPeripheric = this.ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration().Peripheric;
            _Manager = this.ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();

            // A COM setup with no port name and no local Nepting is switched to TCP/IP; for
            // example IsCOM true, PortName empty and UseLocalNepting false ends with
            // IsTcpIpPeripheric true and PrinterType 0.
            if (_Manager.Peripheric.IsCOM
                && string.IsNullOrEmpty(_Manager.Peripheric.PortName)
                && !_Manager.Options.UseLocalNepting)
            {
                // Valeurs par défaut : carte sur l'IP du POS
                _Manager.Peripheric.IsTcpIpPeripheric = true;
                _Manager.Peripheric.PrinterType = 0;
                _Manager.Options.UseLocalNepting = false;
            }

            // A stored port of 9100 is replaced with 8888 each time the page is built; any other
            // port is kept as it is.
            if (_Manager.Peripheric.TcpIpPort == 9100)
            {
                _Manager.Peripheric.TcpIpPort = 8888;
            }

            // Runs after the checks above and overrides them on a kiosk. Because UseLocalNepting
            // becomes true, the IsTcpIpPeripheric getter returns false despite the TCP/IP flag,
            // and the page shows one of the two Nepting modes depending on UseAppToAppNepting.
            if (SystemConfig.IsCarreKiosk)
            {
                // Valeurs par défaut : carte sur l'IP du POS
                _Manager.Peripheric.IsTcpIpPeripheric = true;
                _Manager.Peripheric.PrinterType = 0;
                _Manager.Options.UseLocalNepting = true;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Calls the state service on every read, so it always reflects the current Nepting
        /// configuration rather than a cached copy.
        /// </summary>
        public NeptingConfig NeptingConfig => ViewModelService.SystemConfigurationStateService.GetNeptingSystemConfiguration().Config;

        /// <summary>
        /// True exactly when none of the three local provider options is set, that is when the
        /// TCP/IP or COM mode is active; the mode setters raise its change notification.
        /// </summary>
        public bool IsNotResellerPeripheric => !Manager.Options.UseLocalBelorder && !Manager.Options.UseLocalYavin && !Manager.Options.UseLocalNepting;

        #endregion

        #region Relay Commands        

        [RelayCommand]
        public void SelectPortName()
        {
        }

        [RelayCommand]
        private void SelectBaudrate()
        {
        }

        [RelayCommand]
        public void SelectParity()
        {
        }

        [RelayCommand]
        public void SelectStopBits()
        {
        }

        /// <summary>
        /// Offers 7 or 8 data bits in a one-column choice dialog, with the current DataBits
        /// preselected as a string.
        /// </summary>
        public void SelectDataBits()
        {
            var items = new[]
            {
        new ChoiceItem { Name = "7", Value = "7" },
        new ChoiceItem { Name = "8", Value = "8" }
    };

            ViewModelService.ShowChoiceDialog(
                "SELECTIONNER DATA BITS",
                string.Empty,
                PosComPeripheric.DataBits.ToString(),  // valeur actuelle
                items,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice != null)
                    {
                        // Both choices hold numeric strings, so the parse succeeds for them; the
                        // guard keeps any non-numeric Value from reaching DataBits.
                        if (int.TryParse(choice.Value, out int value))
                        {
                            PosComPeripheric.DataBits = value;
                        }
                    }
                });
        }
        /// <summary>
        /// Asks for a whole amount (no decimal or minus key) and passes it to the credit card
        /// transaction dialog; a cancelled dialog does nothing.
        /// </summary>
        [RelayCommand]
        public void Test()
        {
            ViewModelService.ShowNumberInputDialog(title: "ENTRER LE MONTANT A DEBITER",
                message: string.Empty,
                initialValue: "0",
                withDecimalChar: false,
                withMinusChar: false,
                isPassword: false,
                (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        ViewModelService.ShowCreditCartTransactionDialog(Convert.ToDecimal(value), null, null);
                    }
                });
        }
        /// <summary>
        /// Stores the entered text unvalidated as the terminal address; a cancel or a null value
        /// leaves the current Ip unchanged.
        /// </summary>
        [RelayCommand]
        public void SelectIp()
        {
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER IP",
                message: string.Empty,
                Manager.Peripheric.Ip,
                keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        Manager.Peripheric.Ip = value;
                    }
                });
        }

        [RelayCommand]
        public void SelectTcpIpPort()
        {
            // The port dialog starts from the current port and disallows decimal and minus keys,
            // so whole non-negative numbers are expected.
            ViewModelService.ShowNumberInputDialog(title: "ENTRER PORT",
                message: string.Empty,
                initialValue: Manager.Peripheric.TcpIpPort.ToString(),
                withDecimalChar: false,
                withMinusChar: false,
                isPassword: false,
                callback: (dialogResult, value) =>
                {
                    // HasValue is checked so the int cast is reached only when a number was
                    // entered.
                    if (dialogResult == true && value.HasValue)
                    {
                        Manager.Peripheric.TcpIpPort = (int)value.Value;
                    }
                });
        }

        [RelayCommand]
        public void SelectYavinLocalIp()
        {
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER IP",
                message: string.Empty,
                Manager.Options.YavinLocalIp,
                keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    // Only the dialog result is checked here, so whatever value the callback
                    // supplies, null included, is written to YavinLocalIp.
                    if (dialogResult == true)
                    {
                        Manager.Options.YavinLocalIp = value;
                    }
                });
        }

        [RelayCommand]
        public void SelectConcertProtocol()
        {
            // The first entry is all null, which lets the user clear the Concert version; the
            // other entries store their Tag, which equals their Value and Name.
            var items = new[]
{
                new ChoiceItem { Value = null, Name = null, Tag = null },
                 new ChoiceItem { Value = "0200", Name = "0200", Tag = "0200" },
                 new ChoiceItem { Value = "0300", Name = "0300", Tag = "0300" },
                new ChoiceItem { Value = "0310", Name = "0310", Tag = "0310" }
                 ,new ChoiceItem { Value = "0320", Name = "0320", Tag = "0320" }
};

            ViewModelService.ShowChoiceDialog(
                title: "CHOISIR LE PROTOCOLE CONCERT",
                message: string.Empty,
                choices: items,
                initialValue: Manager.Options.ConcertVersion,
                columnCount: 1,
                callback: (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice != null)
                    {
                        // For the null entry the as-cast yields null, so ConcertVersion becomes
                        // null.
                        var tag = choice.Tag as string;
                        Manager.Options.ConcertVersion = tag;
                    }
                });
        }

        [RelayCommand]
        public void SelectBelorderLocalIp()
        {
            // The entered text is stored raw as the Belorder TPE URL; only the dialog result is
            // checked, not the value.
            ViewModelService.ShowKeyboardOnPlatform(title: "ENTRER IP",
                 message: string.Empty,
                 Manager.Options.BelorderOptions.TpeUrl,
                  keyboardType: ESystemKeyboardType.Text,
                 callback: (dialogResult, value) =>
                 {
                     if (dialogResult == true)
                     {
                         Manager.Options.BelorderOptions.TpeUrl = value;
                     }
                 });
        }

        [RelayCommand]
        public void SelectBelorderMerchantAccount()
        {
            // Same pattern as the other Belorder editors: the current value preloads the keyboard
            // and a confirmed result replaces it.
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER NOM MARCHANT",
                message: string.Empty,
                Manager.Options.BelorderOptions.MerchantAccount,
                 keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        Manager.Options.BelorderOptions.MerchantAccount = value;
                    }
                });
        }

        [RelayCommand]
        public void SelectBelorderPOOID()
        {
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER ID TPE", message: string.Empty,
                Manager.Options.BelorderOptions.POOID,
                keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        Manager.Options.BelorderOptions.POOID = value;
                    }
                });
        }

        [RelayCommand]
        public void SelectBelorderIdentifier()
        {
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER IDENTIFIANT",
                message: string.Empty,
                Manager.Options.BelorderOptions.KeyIdentifier,
                keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        Manager.Options.BelorderOptions.KeyIdentifier = value;
                    }
                });
        }

        [RelayCommand]
        public void SelectBelorderPassword()
        {
            ViewModelService.ShowKeyboardOnPlatform(
                title: "ENTRER MOT DE PASSE",
                message: string.Empty,
                Manager.Options.BelorderOptions.Password,
                keyboardType: ESystemKeyboardType.Text,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        Manager.Options.BelorderOptions.Password = value;
                    }
                });
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await SaveTpeSystemConfigurationAndGoBackward();
        }

        /// <summary>
        /// Wraps the save in CallApiAsync with the busy indicator and AppRes.Loading, and navigates
        /// back only after the save succeeds.
        /// </summary>
        private async Task SaveTpeSystemConfigurationAndGoBackward()
        {
            await CallApiAsync(
            apiCall: () => ViewModelService!.SystemConfigurationStateService.SaveTpeSystemConfigurationApiAsync(),
            callMethodName: nameof(SaveTpeSystemConfigurationAndGoBackward),
            onSuccess: async (result) => await ViewModelService.GoBackwardAsync(),
            onFailure: (errorMessage, error) =>
            { // Confirmer l'enregistrement retry
                // ConfirmRetry is called with autoRetry false, so nothing happens until the user
                // answers the prompt.
                ConfirmRetry(AppRes.ConfirmRetry,
                  errorMessage: errorMessage,
                  error: error,
                  autoRetry: false,
                  callback: async (result) =>
                  {
                      switch (result)
                      {
                          // Retrying re-enters this method and starts a new CallApiAsync; this
                          // repeats as long as the save fails and the user keeps choosing retry.
                          case true: await SaveTpeSystemConfigurationAndGoBackward(); break; // retry
                          case false: await ViewModelService.GoBackwardAsync(); break; // go back without save
                          // A null answer leaves the user on this page with the configuration
                          // unsaved.
                          default: break;// exit
                      }
                  });
            },
            isBusy: true,
            busyMessage: AppRes.Loading);
        }

        /// <summary>
        /// Each mode command only sets a property to true; the setters ignore false, so a mode is
        /// left only by choosing another one.
        /// </summary>
        [RelayCommand]
        public void NeptingPeripheric() => IsNeptingPeripheric = true;

        [RelayCommand]
        public void NeptingAppToApp() => IsNeptingAppToApp = true;

        [RelayCommand]
        public void TcpIpPeripheric() => IsTcpIpPeripheric = true;

        [RelayCommand]
        public void ComPeripheric() => IsComPeripheric = true;

        [RelayCommand]
        public void YavinPeripheric() => IsYavinPeripheric = true;

        [RelayCommand]
        public void BelorderPeripheric() => IsBelorderPeripheric = true;

        /// <summary>
        /// TCP/IP means the peripheric TCP/IP flag is set and none of the Yavin, Belorder or
        /// Nepting local options is on.
        /// </summary>
        public bool IsTcpIpPeripheric
        {
            get => Manager.Peripheric.IsTcpIpPeripheric && !Manager.Options.UseLocalYavin && !Manager.Options.UseLocalBelorder && !Manager.Options.UseLocalNepting;

            set
            {
                if (value)
                {
                    Manager.Peripheric.IsTcpIpPeripheric = true;
                    Manager.Options.UseLocalYavin = false;
                    Manager.Options.UseLocalBelorder = false;
                    Manager.Options.UseLocalNepting = false;

                    // Every mode setter raises these same seven notifications, because setting one
                    // mode changes the values read by all the other mode getters and by
                    // IsNotResellerPeripheric.
                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        public bool IsComPeripheric
        {
            // COM is the remaining case with no local option: the TCP/IP flag is false, so with no
            // local option set exactly one of IsTcpIpPeripheric and IsComPeripheric is true.
            get => !Manager.Peripheric.IsTcpIpPeripheric && !Manager.Options.UseLocalYavin && !Manager.Options.UseLocalBelorder && !Manager.Options.UseLocalNepting;

            set
            {
                if (value)
                {
                    Manager.Peripheric.IsTcpIpPeripheric = false;
                    Manager.Options.UseLocalYavin = false;
                    Manager.Options.UseLocalBelorder = false;
                    Manager.Options.UseLocalNepting = false;

                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        public bool IsYavinPeripheric
        {
            // Reads only UseLocalYavin. Exclusivity rests on the setters clearing the other flags,
            // so a loaded configuration with several local options set makes several getters true.
            get => Manager.Options.UseLocalYavin;

            set
            {
                if (value)
                {
                    Manager.Options.UseLocalYavin = true;
                    Manager.Peripheric.IsTcpIpPeripheric = false;
                    Manager.Options.UseLocalBelorder = false;
                    Manager.Options.UseLocalNepting = false;

                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        /// <summary>
        /// Selecting Belorder clears Yavin, Nepting and the TCP/IP flag, in the same way as the
        /// Yavin setter.
        /// </summary>
        public bool IsBelorderPeripheric
        {
            get => Manager.Options.UseLocalBelorder;

            set
            {
                if (value)
                {
                    Manager.Options.UseLocalBelorder = true;
                    Manager.Options.UseLocalYavin = false;
                    Manager.Options.UseLocalNepting = false;
                    Manager.Peripheric.IsTcpIpPeripheric = false;

                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        /// <summary>
        /// The two Nepting modes share UseLocalNepting and are told apart by the UseAppToAppNepting
        /// flag in SettingsService rather than by a field on Manager.
        /// </summary>
        public bool IsNeptingPeripheric
        {
            get => Manager.Options.UseLocalNepting && !ViewModelService.SettingsService.UseAppToAppNepting;

            set
            {
                if (value)
                {
                    Manager.Options.UseLocalNepting = true;
                    Manager.Options.UseLocalYavin = false;
                    Manager.Options.UseLocalBelorder = false;
                    Manager.Peripheric.IsTcpIpPeripheric = false;

                    // Written to SettingsService, outside Manager, so this choice is not part of
                    // the object edited by the other mode setters.
                    ViewModelService.SettingsService.UseAppToAppNepting= false;

                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        public bool IsNeptingAppToApp
        {
            // True only when local Nepting is on and the app-to-app setting is on;
            // IsNeptingPeripheric covers the same flag with the setting off.
            get => Manager.Options.UseLocalNepting && ViewModelService.SettingsService.UseAppToAppNepting;

            set
            {
                if (value)
                {
                    Manager.Options.UseLocalNepting = true;
                    Manager.Options.UseLocalYavin = false;
                    Manager.Options.UseLocalBelorder = false;
                    Manager.Peripheric.IsTcpIpPeripheric = false;

                    // Setting the app-to-app flag here is what turns IsNeptingPeripheric false
                    // once the notifications below are raised.
                    ViewModelService.SettingsService.UseAppToAppNepting = true;

                    this.OnPropertyChanged(nameof(IsTcpIpPeripheric));
                    this.OnPropertyChanged(nameof(IsComPeripheric));
                    this.OnPropertyChanged(nameof(IsYavinPeripheric));
                    this.OnPropertyChanged(nameof(IsBelorderPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingPeripheric));
                    this.OnPropertyChanged(nameof(IsNeptingAppToApp));
                    this.OnPropertyChanged(nameof(IsNotResellerPeripheric));
                }
            }
        }

        /// <summary>
        /// Forces a fresh Nepting initialisation and login, then reports the service state, global
        /// status and extended result in a dialog.
        /// </summary>
        [RelayCommand]
        private async Task NeptingInit()
        {
            IsBusy = true;
            if (_NepService == null)
            {
                return;
            }

            // forceInit: true forces a fresh session instead of reusing an existing login; machine
            // index 1 is used when no POS machine is current.
            NepTransactionResult result = await _NepService.ForceLoginAsync(CurrentPosMachine?.PosMachineIndex ?? 1, forceInit: true);
            // State is read after the awaited call, so the dialog shows the session state that the
            // login left behind.
            string msg = $"State: {_NepService.State}\nCode: {result.GlobalStatus}.\n{result.ExtendedResult}";
            if (result.IsSuccess)
                msg = $"Succès." + "\n" + msg;
            else
                msg = $"Echec." + "\n" + msg;

            // The busy flag is cleared before the dialog is awaited, so the indicator is not shown
            // while the user reads the result.
            IsBusy = false;
            await ViewModelService.ShowInfoDialog("NEP Init + Login", msg, "OK", null);
        }

        [RelayCommand]
        public void NeptingPayTest()
        {
            ViewModelService.ShowNumberInputDialog(
                title: "MONTANT TEST A DEBITER (EUR)",
                message: string.Empty,
                initialValue: "1",
                withDecimalChar: false,
                withMinusChar: false,
                isPassword: false,
                callback: async (dialogResult, value) =>
                {
                    if (dialogResult == true && value.HasValue)
                    {
                        await RunNeptingPayTestAsync(Convert.ToDecimal(value));
                    }
                });
        }

        private async Task RunNeptingPayTestAsync(decimal amount)
        {
            // A non-positive amount, such as 0 entered in the dialog, ends the test before the
            // busy indicator is shown.
            if (_NepService == null || amount <= 0) { return; }
            IsBusy = true;
            try
            {
                // S'assurer qu'on est login avant de transacter.
                var loginResult = await _NepService.EnsureLoggedInAsync(CurrentPosMachine?.PosMachineIndex ?? 1);
                // On login failure the status is shown and no transaction is attempted; the
                // finally block also clears busy on this path.
                if (!loginResult.IsSuccess)
                {
                    this.IsBusy = false;
                    await this.ViewModelService.ShowInfoDialog(
                        "NEP Paiement test",
                        $"Login échoué (code={loginResult.GlobalStatus}).\n{loginResult.ExtendedResult}",
                        "OK", null);
                    return;
                }

                // Converts euros to minor units with midpoint rounding away from zero, for example
                // 12 gives 1200 and 12.345 gives 1234.5, which rounds to 1235. Convert.ToInt32
                // throws OverflowException above the int range, and with no catch here the
                // exception leaves the method after finally has cleared busy.
                int minorAmount = Convert.ToInt32(Math.Round(amount * 100m, MidpointRounding.AwayFromZero));

                // EftAddress uses the same Ip and TcpIpPort as the TCP/IP settings, in the form
                // ip:port. CurrencyFraction 2 matches the ×100 conversion above, and a null token
                // is sent as an empty string.
                var options = new NepTransactionOptions
                {
                    EftAddress = $"{Manager.Peripheric.Ip}:{Manager.Peripheric.TcpIpPort}",
                    Type = "Debit",
                    Token = _NepService.Token ?? string.Empty,
                    Amount = minorAmount.ToString(),
                    CurrencyCode = TpeCurrency.NumericCode,
                    CurrencyFraction = "2",
                    PosNumber = CurrentPosMachine?.PosMachineIndex.ToString("00") ?? "01",
                    MerchantTransactionId = DateTime.Now.ToString("yyMMddHHmmss"),
                    MeanOfPayment = "Carte",
                    CurrencyAlpha = TpeCurrency.Alpha,
                    PosCapabilities = "2000000"
                };

                var result = await _NepService.TransactAsync(options);
                this.IsBusy = false;

                // Prefers the French description of the numeric extended code and falls back to
                // the raw ExtendedResult text when no code is present.
                var descr = result.ExtendedCode.HasValue
                    ? NepResultCodes.GetDescriptionFr(result.ExtendedCode.Value)
                    : result.ExtendedResult;

                await this.ViewModelService.ShowInfoDialog(
                    result.IsSuccess ? "NEP Paiement test : OK" : "NEP Paiement test : ECHEC",
                    $"GlobalStatus: {result.GlobalStatus}\n" +
                    $"ExtendedResult: {result.ExtendedResult}\n" +
                    $"{descr}\n" +
                    $"Auth: {result.AuthorizationNumber}\n" +
                    $"Montant: {result.Amount}",
                    "OK", null);
            }
            finally
            {
                // Clears the busy flag on every path, including failed logins and exceptions from
                // the service.
                this.IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task NeptingPing()
        {
            IsBusy=true; 
            if (_NepService == null)
            {
                return;
            }

            NepTransactionResult result = await _NepService.PingAsync($"{Manager.Peripheric.Ip}:{Manager.Peripheric.TcpIpPort}");
            string msg = $"Code: {result.GlobalStatus}.\n{result.ExtendedResult}";
            if (result.IsSuccess)
                msg = $"Succès." + "\n" + msg;
            else
                msg = $"Echec." + "\n" + msg;

            IsBusy = false;
            var infos = result.IsSuccess ? "OK" : "KO";
            await ViewModelService.ShowInfoDialog("NEP Ping: "+infos, msg, "OK", null);
        }

        /// <summary>
        /// Makes the same forced login call as NeptingInit but leaves the busy flag untouched and
        /// titles the result NEP Login.
        /// </summary>
        [RelayCommand]
        private async Task NeptingLogin()
        {
            if (_NepService == null)
            {
                return;
            }

            NepTransactionResult result = await _NepService.ForceLoginAsync(CurrentPosMachine?.PosMachineIndex ?? 1, forceInit: true);
            string msg = $"State: {_NepService.State}\nCode: {result.GlobalStatus}.\n{result.ExtendedResult}";
            if (result.IsSuccess)
                msg = $"Succès." + "\n" + msg;
            else
                msg = $"Echec." + "\n" + msg;
            await ViewModelService.ShowInfoDialog("NEP Login", msg, "OK", null);
        }

        #endregion
    }
}
