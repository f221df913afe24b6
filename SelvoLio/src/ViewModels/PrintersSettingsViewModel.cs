/*
 * Backs the receipt printer settings screen. It edits the ESC/POS peripheral and print options
 * obtained from the receipt-printer state manager. It also edits several per-machine values kept
 * in the settings service: the embedded Bluetooth printer, the default shared printer, the
 * preparation profile and the printer selection mode. The constructor reads every starting value
 * and picks the first tab, and SelectTab then rewrites the peripheral type and print method.
 * Choice dialogs write settings-backed values as soon as they are confirmed, while a Pad stages
 * its embedded flag and Bluetooth name until Valid. Valid commits those staged values, works out
 * whether the peripheral is active, saves through the API with a retry prompt, then navigates
 * back.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels
{
    public partial class PrintersSettingsViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Tabs displayed in the printer settings screen.
        /// </summary>
        public enum TabSelection
        {
            /// <summary>
            /// SelectTab turns its string parameter into one of these members with Enum.TryParse,
            /// so renaming a member changes which strings select it. A numeric string also parses,
            /// so "1" selects UsbSettings.
            /// </summary>
            IpSettings = 0,
            UsbSettings = 1,
            BluetoothSettings = 2
        }
        /// <summary>
        /// Label + value for each receipt printer selection mode, in UI order.
        /// </summary>
        private static readonly (int Value, string Name)[] S_ReceiptPrinterSelectionModes =
        {
            (0, EnumResources.EReceiptPrinterSelectionMode_MasterMachine),
            (1, EnumResources.EReceiptPrinterSelectionMode_SelectedSharedPrinter),
            (2, EnumResources.EReceiptPrinterSelectionMode_Prompt)
        };
        /// <summary>
        /// The discovery service is used only to list USB printers. The Bluetooth service lists
        /// paired devices, prints tests and checks that a printer answers before a Pad saves.
        /// </summary>
        private readonly IPrinterDiscoveryService _PrinterDiscoveryService;
        private readonly IBlueToothPrinterService _BlueToothPrinterService;

        /// <summary>
        /// Filled in the constructor from the receipt-printer state manager. SelectTab writes
        /// PrintMethod through this object, and the save call later takes no argument from this
        /// class.
        /// </summary>
        [ObservableProperty]
        private PrintReceiptOptions _Options;
        [ObservableProperty]
        private PosComPeripheric _EscPosPrinter;
        [ObservableProperty]
        private bool _IsAdvancedAdminVisible;
        /// <summary>
        /// The three Is*TabSelected booleans are computed from this value, so they are re-notified
        /// each time it changes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsIpSettingsTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsUsbSettingsTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsBluetoothSettingsTabSelected))]
        private TabSelection _SelectedTab;

        /// <summary>
        /// Backing fields for the embedded Bluetooth printer. Tablets stage
        /// these locally until Save so only their own machine is affected.
        /// </summary>
        [ObservableProperty]
        private bool _PadUseEmbeddedPrinter;
        /// <summary>
        /// Staged copy of the Bluetooth name, used only on a Pad. EditedBluetoothPrinterName reads
        /// it there, and SavePadEmbeddedPrinterAsync writes it to the settings.
        /// </summary>
        [ObservableProperty]
        private string _PadBluetoothPrinterName;

        /// <summary>
        /// The constructor assigns backing fields directly, so no change notifications fire while
        /// the view model is being built.
        /// </summary>
        public PrintersSettingsViewModel(ViewModelService viewModelService,
                                         IPrinterDiscoveryService printerDiscoveryService,
                                         IBlueToothPrinterService blueToothPrinterService)
            : base(viewModelService)
        {
            _PrinterDiscoveryService = printerDiscoveryService;
            _BlueToothPrinterService = blueToothPrinterService;
            _EscPosPrinter = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
            _Options = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Options;
            // The Pad copies start from the current settings, so saving without touching them
            // writes the same values back.
            _PadUseEmbeddedPrinter = ViewModelService.SettingsService.UseEmbeddedPrinter;
            _PadBluetoothPrinterName = ViewModelService.SettingsService.BluetoothPrinterName;
            // The embedded flag opens the Bluetooth tab only off a Pad. A Pad with the same flag
            // opens the USB or IP tab, chosen from the peripheral. Example: UseEmbeddedPrinter
            // true on a desktop gives BluetoothSettings; on a Pad with a USB peripheral it gives
            // UsbSettings.
            if (ViewModelService.SettingsService.UseEmbeddedPrinter && !PosReceiptDestination.IsPad)
            {
                _SelectedTab = TabSelection.BluetoothSettings;
            }
            else
            {
                _SelectedTab = _EscPosPrinter.IsUSBPrinter ? TabSelection.UsbSettings : TabSelection.IpSettings;
            }
        }

        /// <summary>
        /// Forwards to the peripheral's Ip. With no peripheral, the getter returns null and the
        /// setter does nothing. A notification is raised only when the value really changes, and
        /// only for this property, not for EscPosPrinter.
        /// </summary>
        public string MainPrinterIp
        {
            get { return EscPosPrinter?.Ip; }
            set
            {
                if (EscPosPrinter != null && EscPosPrinter.Ip != value)
                {
                    EscPosPrinter.Ip = value;
                    OnPropertyChanged(nameof(MainPrinterIp));
                }
            }
        }

        /// <summary>
        /// Same pattern as MainPrinterIp, with 0 reported when there is no peripheral.
        /// </summary>
        public int MainPrinterPort
        {
            get { return EscPosPrinter?.TcpIpPort ?? 0; }
            set
            {
                if (EscPosPrinter != null && EscPosPrinter.TcpIpPort != value)
                {
                    EscPosPrinter.TcpIpPort = value;
                    OnPropertyChanged(nameof(MainPrinterPort));
                }
            }
        }

        public bool IsIpSettingsTabSelected => SelectedTab == TabSelection.IpSettings;
        public bool IsUsbSettingsTabSelected => SelectedTab == TabSelection.UsbSettings;
        public bool IsBluetoothSettingsTabSelected => SelectedTab == TabSelection.BluetoothSettings;
        /// <summary>
        /// Bluetooth commands check this first and stop with a popup on any platform other than
        /// Android.
        /// </summary>
        public bool IsBluetoothAvailable => OperatingSystem.IsAndroid();

        /// <summary>
        /// Unlike the Pad fields, this writes straight into the settings, and a null value is
        /// stored as an empty string.
        /// </summary>
        public string BluetoothPrinterName
        {
            get { return ViewModelService.SettingsService.BluetoothPrinterName; }
            set
            {
                if (ViewModelService.SettingsService.BluetoothPrinterName != value)
                {
                    ViewModelService.SettingsService.BluetoothPrinterName = value ?? string.Empty;
                    OnPropertyChanged(nameof(BluetoothPrinterName));
                }
            }
        }

        /// <summary>
        /// The single place that decides which Bluetooth name the dialogs and the test use: the
        /// staged one on a Pad, the live setting elsewhere.
        /// </summary>
        private string EditedBluetoothPrinterName => PosReceiptDestination.IsPad
            ? PadBluetoothPrinterName
            : BluetoothPrinterName;

        public string PreparationProfilName
        {
            get
            {
                var id = ViewModelService.SettingsService.PreparationProfilId;
                // An empty stored id shows the None label instead of looking up a profile.
                if (string.IsNullOrEmpty(id)) return PadRes.None;
                var profil = ViewModelService.SystemConfigurationStateService
                    .GetPreparationProfilsManagerSystemConfiguration()
                    .Profils
                    .GetProfilById(id);
                // If the lookup returns a profile with an empty Id, the raw stored id is shown, so
                // an id with no match stays visible.
                return !string.IsNullOrEmpty(profil.Id) ? profil.DisplayName : id;
            }
        }

        public string ReceiptPrinterSelectionModeName
        {
            get
            {
                // FirstOrDefault on a value-tuple array returns (0, null) when nothing matches.
                // That null Name then falls back to the first entry's label, so a stored mode of 5
                // displays the label for mode 0.
                var match = S_ReceiptPrinterSelectionModes.FirstOrDefault(
                    it => it.Value == ViewModelService.SettingsService.ReceiptPrinterSelectionMode);
                return match.Name ?? S_ReceiptPrinterSelectionModes[0].Name;
            }
        }

        [RelayCommand]
        private async Task SelectReceiptPrinterSelectionMode()
        {
            // Choice values are the mode numbers as strings. This lets the dialog preselect the
            // current mode by string, and the callback parses the value back to an int.
            var choices = S_ReceiptPrinterSelectionModes.Select(it => new ChoiceItem() { Value = it.Value.ToString(), Name = it.Name }).ToList();
            await ViewModelService.ShowChoiceDialog(PadRes.ReceiptPrinterSelectionMode, string.Empty, ViewModelService.SettingsService.ReceiptPrinterSelectionMode.ToString(), choices, 1, (result, choice) =>
            {
                // The setting changes only on a confirmed dialog whose value parses as an int. A
                // cancel leaves the mode as it was.
                if (result == true && int.TryParse(choice?.Value, out var mode))
                {
                    ViewModelService.SettingsService.ReceiptPrinterSelectionMode = mode;
                    OnPropertyChanged(nameof(ReceiptPrinterSelectionModeName));
                }
            });
        }

        public string DefaultPrinterName
        {
            get
            {
                var id = ViewModelService.SettingsService.DefaultPrinterId;
                if (string.IsNullOrEmpty(id)) return PadRes.None;
                var match = ViewModelService.SystemConfigurationStateService
                    .GetSharedPrintersManagerSystemConfiguration()
                    .SharedPrinters
                    .AllPrinters
                    .FirstOrDefault(it => it.Id == id);
                // A printer found among the shared printers shows as "Id Name". An id with no
                // match is shown raw.
                return match != null ? $"{match.Id} {match.Name}" : id;
            }
        }

        [RelayCommand]
        private async Task SelectDefaultPrinter()
        {
            // The None entry carries an empty value, so choosing it clears DefaultPrinterId.
            var choices = new List<ChoiceItem> { new ChoiceItem() { Value = string.Empty, Name = PadRes.None } };
            foreach (var printer in ViewModelService.SystemConfigurationStateService.GetSharedPrintersManagerSystemConfiguration().SharedPrinters.AllPrinters)
            {
                // Printers without an IP are not offered. One that is already stored can still be
                // displayed by DefaultPrinterName.
                if (string.IsNullOrEmpty(printer.Ip)) continue;
                choices.Add(new ChoiceItem() { Value = printer.Id, Name = $"{printer.Id} {printer.Name} ({printer.Ip})" });
            }
            await ViewModelService.ShowChoiceDialog(PadRes.ReceiptPrinter, string.Empty, ViewModelService.SettingsService.DefaultPrinterId, choices, 1, (result, choice) =>
            {
                if (result == true && choice != null)
                {
                    ViewModelService.SettingsService.DefaultPrinterId = choice.Value ?? string.Empty;
                    OnPropertyChanged(nameof(DefaultPrinterName));
                }
            });
        }

        [RelayCommand]
        private Task SelectPreparationProfil()
        {
            // Reuses the static helper and refreshes only this screen's label once the setting has
            // been written.
            return ChoosePreparationProfilAsync(ViewModelService, () =>
            {
                OnPropertyChanged(nameof(PreparationProfilName));
            });
        }

        /// <summary>
        /// Lets the user choose the terminal's preparation-ticket profile. The choice
        /// is stored in the settings, not a peripheral: which profile runs on a station
        /// is that station's own front-end decision, not master-controlled configuration.
        /// </summary>
        internal static Task ChoosePreparationProfilAsync(ViewModelService viewModelService, Action chosen)
        {
            // Shared by any caller that passes a ViewModelService. A None entry with an empty
            // value comes first, and profiles with an empty Id are skipped.
            var choices = new List<ChoiceItem> { new ChoiceItem() { Value = string.Empty, Name = PadRes.None } };
            foreach (var profil in viewModelService.SystemConfigurationStateService
                .GetPreparationProfilsManagerSystemConfiguration()
                .Profils
                .AllNotNullProfils)
            {
                if (string.IsNullOrEmpty(profil.Id)) continue;
                choices.Add(new ChoiceItem() { Value = profil.Id, Name = profil.DisplayName });
            }
            return viewModelService.ShowChoiceDialog(PadRes.PreparationProfil, string.Empty, viewModelService.SettingsService.PreparationProfilId, choices, 1, (result, choice) =>
            {
                if (result == true && choice != null)
                {
                    viewModelService.SettingsService.PreparationProfilId = choice.Value ?? string.Empty;
                    // The callback runs only after PreparationProfilId has been stored, so reading
                    // the setting inside it already gives the new choice.
                    chosen?.Invoke();
                }
            });
        }

        [RelayCommand]
        public void SelectTab(string name)
        {
            // A name that does not parse leaves the tab, the peripheral and the settings
            // untouched.
            if (Enum.TryParse<TabSelection>(name, out var tab))
            {
                // Set before the peripheral edits below, so the tab booleans are notified even
                // though those edits raise no notification of their own.
                SelectedTab = tab;
                // The embedded flag is settings-backed. On a Pad it is left to the Save
                // button; elsewhere selecting the IP or USB tab turns it off.
                var propagateToSettings = !PosReceiptDestination.IsPad;
                // Every tab forces PrintMethod to "POS" and sets the peripheral type. Only
                // Bluetooth sets the embedded flag to true, on a Pad only in the staged copy. On a Pad,
                // choosing IP or USB leaves the flag unchanged.
                if (tab == TabSelection.IpSettings)
                {
                    Options.PrintMethod = "POS";
                    EscPosPrinter.PrinterType = PeripheralType.TCPIP;
                    if (propagateToSettings)
                    {
                        ViewModelService.SettingsService.UseEmbeddedPrinter = false;
                    }
                }
                else if (tab == TabSelection.UsbSettings)
                {
                    Options.PrintMethod = "POS";
                    EscPosPrinter.PrinterType = PeripheralType.USB;
                    if (propagateToSettings)
                    {
                        ViewModelService.SettingsService.UseEmbeddedPrinter = false;
                    }
                }
                else if (tab == TabSelection.BluetoothSettings)
                {
                    Options.PrintMethod = "POS";
                    EscPosPrinter.PrinterType = PeripheralType.Bluetooth;
                    if (propagateToSettings)
                    {
                        ViewModelService.SettingsService.UseEmbeddedPrinter = true;
                    }
                    else
                    {
                        PadUseEmbeddedPrinter = true;
                    }
                }
            }
        }
        [RelayCommand]
        private async Task TestMainPrinter()
        {
            // The ESC/POS test is built once and serialized with ToString for either workflow. The
            // Bluetooth tab sends nothing here, because TestBluetoothPrinter covers it.
            var escPos = new EscPos();
            escPos.Init();
            escPos.WriteRawText("Test d'impression\nTest1\nTest2\nTest3");
            escPos.FeedAndPartialCut();

            if (SelectedTab == TabSelection.IpSettings)
            {
                // Only the IP tab requires a non-blank address before sending. The USB branch
                // sends with whatever USBPrinterName holds.
                if (string.IsNullOrWhiteSpace(MainPrinterIp))
                {
                    ViewModelService.ShowPopupAsync("Veuillez saisir une adresse IP", 2000, "#323232", "White");
                    return;
                }

                // Both branches pass the same peripheral values, including the PrinterType set by
                // SelectTab. The empty callback means the workflow result is not inspected here.
                var workflow = new PrintEscPosCmdsWorkFlow(ViewModelService, this, EscPosPrinter.Ip, EscPosPrinter.TcpIpPort, EscPosPrinter.PrinterType, escPos.ToString(), EscPosPrinter.USBPrinterName, false, 0, 1000);
                workflow.Run(result =>
                {
                });
            }
            else if (SelectedTab == TabSelection.UsbSettings)
            {
                var workflow = new PrintEscPosCmdsWorkFlow(ViewModelService, this, EscPosPrinter.Ip, EscPosPrinter.TcpIpPort, EscPosPrinter.PrinterType, escPos.ToString(), EscPosPrinter.USBPrinterName, false, 0, 1000);
                workflow.Run(result =>
                {
                });
            }
        }

        [RelayCommand]
        private async Task SelectUSBPrinterName()
        {
            // An empty discovery result stops with a popup instead of opening an empty list.
            var printers = await _PrinterDiscoveryService.GetAvailablePrintersAsync();
            if (printers.Count == 0)
            {
                ViewModelService.ShowPopupAsync("Aucune imprimante USB detectee sur cette plateforme", 2000, "#323232", "White");
                return;
            }
            await ViewModelService.ShowStringListDialog("Choisir l'imprimante USB", string.Empty, EscPosPrinter.USBPrinterName, printers, 1, (result, value) =>
            {
                if (result != null && value != null)
                {
                    // USBPrinterName is a member of the peripheral, so a notification for the
                    // whole EscPosPrinter is raised to make bindings on its members read again.
                    EscPosPrinter.USBPrinterName = value;
                    OnPropertyChanged(nameof(EscPosPrinter));
                }
            });
        }

        [RelayCommand]
        private async Task SelectBluetoothPrinterName()
        {
            if (!IsBluetoothAvailable)
            {
                ViewModelService.ShowPopupAsync("Le Bluetooth n'est disponible que sur Android pour le moment", 2000, "#323232", "White");
                return;
            }
            // Permission is requested before the device list is read. Refusal ends the command
            // with a popup.
            if (!await _BlueToothPrinterService.RequestPermissionAsync())
            {
                ViewModelService.ShowPopupAsync("Merci d'autoriser l'accès Bluetooth dans les paramètres de l'application pour associer une imprimante", 2000, "#323232", "White");
                return;
            }
            string[] devices;
            try
            {
                // The device query runs on a worker thread. Any exception it throws is shown as a
                // popup and ends the command.
                devices = await Task.Run(() => _BlueToothPrinterService.GetBlueToothDevices());
            }
            catch (Exception ex)
            {
                ViewModelService.ShowPopupAsync(ex.Message, 2000, "#323232", "White");
                return;
            }
            // Each device string is cut at the first '|' and only the part before it is kept.
            // Blank names are dropped and duplicates merged, so ["P1|a", "P1|b", "|c"] becomes
            // ["P1"].
            var names = devices.Select(d => d.Split('|')[0]).Where(n => !string.IsNullOrWhiteSpace(n)).Distinct().ToList();
            if (names.Count == 0)
            {
                ViewModelService.ShowPopupAsync("Aucune imprimante Bluetooth appairée. Associez-la depuis les paramètres Bluetooth d'Android.", 2000, "#323232", "White");
                return;
            }
            await ViewModelService.ShowStringListDialog("Choisir l'imprimante Bluetooth", string.Empty, EditedBluetoothPrinterName, names, 1, (result, value) =>
            {
                if (result == true && value != null)
                {
                    // On a Pad the choice only changes the staged name. Elsewhere it goes through
                    // BluetoothPrinterName straight into the settings.
                    if (PosReceiptDestination.IsPad)
                    {
                        PadBluetoothPrinterName = value;
                    }
                    else
                    {
                        BluetoothPrinterName = value;
                    }
                }
            });
        }

        [RelayCommand]
        private async Task TestBluetoothPrinter()
        {
            if (!IsBluetoothAvailable)
            {
                ViewModelService.ShowPopupAsync("Le Bluetooth n'est disponible que sur Android pour le moment", 2000, "#323232", "White");
                return;
            }
            var printerName = EditedBluetoothPrinterName;
            // A blank name is accepted only on a PaxDevice. There GetPrinter is called without a
            // request and prints the shorter test text.
            if (string.IsNullOrWhiteSpace(printerName) && !PaxDevice.IsPax)
            {
                ViewModelService.ShowPopupAsync("Veuillez sélectionner une imprimante Bluetooth", 2000, "#323232", "White");
                return;
            }
            if (!await _BlueToothPrinterService.RequestPermissionAsync())
            {
                ViewModelService.ShowPopupAsync("Merci d'autoriser l'accès Bluetooth dans les paramètres de l'application pour imprimer", 2000, "#323232", "White");
                return;
            }
            // IsBusy covers only the print work. The finally block resets it whether printing
            // succeeds or throws.
            IsBusy = true;
            try
            {
                // The printer calls run on a worker thread. Any exception from them comes back
                // through the await and is shown as a popup.
                await Task.Run(() =>
                {
                    var printer = string.IsNullOrWhiteSpace(printerName)
                        ? _BlueToothPrinterService.GetPrinter()
                        : _BlueToothPrinterService.GetPrinter(new GetPrinterRequest { PrinterName = printerName });
                    printer.Init();
                    printer.FontSetNormal();
                    printer.PrintStr(string.IsNullOrWhiteSpace(printerName) ? "Test d'impression" : "Test d'impression Bluetooth", string.Empty);
                    printer.Step(140);
                    printer.Start();
                });
            }
            catch (Exception ex)
            {
                ViewModelService.ShowPopupAsync(ex.Message, 2000, "#323232", "White");
            }
            finally
            {
                IsBusy = false;
            }
        }
        public bool IsSampleTicketVisible => true;

        /// <summary>
        /// Prints a sample ticket on the configured receipt printer.
        /// </summary>
        [RelayCommand]
        private void PrintSampleTicket()
        {
            // The IP check applies only when the IP tab is selected. Other tabs hand the sample
            // ticket to the workflow directly.
            if (IsIpSettingsTabSelected && string.IsNullOrWhiteSpace(MainPrinterIp))
            {
                ViewModelService.ShowPopupAsync("Veuillez saisir une adresse IP", 2000, "#323232", "White");
                return;
            }
            // The ticket comes from KioskSampleTickets.Build. The workflow's result is ignored.
            new PrintOnReceiptPrinterWorkflow(KioskSampleTickets.Build(), this).Run(_ => { });
        }

        [RelayCommand]
        private async Task SelectEscPosPrinterName()
        {
            await ViewModelService.ShowKeyboard("Nom de l'imprimante", string.Empty, EscPosPrinter.Name, (result, value) =>
            {
                if (result == true && value != null)
                {
                    // Name lives on the peripheral, so the whole EscPosPrinter is re-notified for
                    // bindings on its members.
                    EscPosPrinter.Name = value;
                    OnPropertyChanged(nameof(EscPosPrinter));
                }
            }, false);
        }

        [RelayCommand]
        private async Task SelectMainPrinterIP()
        {
            await ViewModelService.ShowKeyboard("IP de l'imprimante", string.Empty, EscPosPrinter.Ip, (result, value) =>
            {
                if (result == true && value != null)
                {
                    // Goes through the MainPrinterIp setter, so an unchanged address raises no
                    // notification.
                    MainPrinterIp = value;
                }
            }, false);
        }

        [RelayCommand]
        private async Task SelectMainPrinterIPPort()
        {
            await ViewModelService.ShowNumberInputDialog("Port de l'imprimante", string.Empty, EscPosPrinter.TcpIpPort.ToString(), false, false, false, (result, value) =>
            {
                if (result == true && value != null)
                {
                    // The dialog value is cast to int and passes through MainPrinterPort, which
                    // ignores an unchanged port.
                    MainPrinterPort = (int)value.Value;
                }
            });
        }

        [RelayCommand]
        private async Task Valid()
        {
            // On a Pad the staged embedded choice is committed first. If it is refused, nothing is
            // saved and the page stays open.
            if (PosReceiptDestination.IsPad && !await SavePadEmbeddedPrinterAsync()) return;
            await SaveAsync();
            await ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// Applies the tablet's embedded-printer choice. The flag lives in the settings
        /// (a per-machine preference), never in the master configuration: a Pad and a
        /// desktop sharing one main database must keep independent printer destinations.
        /// The choice is refused when the embedded printer cannot be reached, so the
        /// tablet never switches its tickets to a destination it cannot print to.
        /// </summary>
        private async Task<bool> SavePadEmbeddedPrinterAsync()
        {
            // The availability check runs only when the embedded printer is wanted. Turning it off
            // is always accepted and stored.
            if (PadUseEmbeddedPrinter && !await IsBluetoothPrinterAvailableAsync(PadBluetoothPrinterName))
            {
                await ViewModelService.ShowInfoDialog("Impossible de valider l'utilisation de l'imprimante car elle est indisponible", "Erreur", "Ok", null);
                return false;
            }
            // Flag and name are written together, only after the check passes, and a null name is
            // stored as empty.
            ViewModelService.SettingsService.UseEmbeddedPrinter = PadUseEmbeddedPrinter;
            ViewModelService.SettingsService.BluetoothPrinterName = PadBluetoothPrinterName ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Checks that the embedded Bluetooth printer answers before the embedded
        /// selection is saved.
        /// </summary>
        private async Task<bool> IsBluetoothPrinterAvailableAsync(string printerName)
        {
            // Off Android, or without Bluetooth permission, the printer is reported unavailable
            // without trying to reach it.
            if (!IsBluetoothAvailable || !await _BlueToothPrinterService.RequestPermissionAsync()) return false;
            IsBusy = true;
            try
            {
                // The printer counts as available when GetPrinter returns a non-null object. Any
                // exception counts as unavailable.
                return await Task.Run(() => string.IsNullOrEmpty(printerName)
                    ? _BlueToothPrinterService.GetPrinter()
                    : _BlueToothPrinterService.GetPrinter(new GetPrinterRequest { PrinterName = printerName })) != null;
            }
            catch
            {
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SaveAsync()
        {
            var stateManager = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager();

            // Off a Pad, an embedded printer with a name marks the peripheral inactive. On a Pad
            // this branch never applies, so there the peripheral's own fields alone decide.
            if (!PosReceiptDestination.IsPad && ViewModelService.SettingsService.UseEmbeddedPrinter
                && !string.IsNullOrEmpty(BluetoothPrinterName))
            {
                stateManager.IsActive = false;
                ViewModelService.SettingsService.BluetoothPrinterName = BluetoothPrinterName;
            }
            else if (!EscPosPrinter.IsUSBPrinter && string.IsNullOrEmpty(EscPosPrinter.Ip) && string.IsNullOrEmpty(EscPosPrinter.PortName))
            {
                stateManager.IsActive = false;
            }
            else
            {
                stateManager.IsActive = true;
            }
            await SaveReceiptPrinterConfiguration();
        }

        private async Task SaveReceiptPrinterConfiguration()
        {
            // The success callback is empty. On failure the user is asked to retry, and each
            // confirmation starts a fresh call, with no fixed limit on attempts.
            await CallApiAsync<ReceiptPrinterSystemConfigurationStateManager>(() => ViewModelService.SystemConfigurationStateService.SaveReceiptPrinterSystemConfigurationApiAsync(), "SaveReceiptPrinterConfiguration", async data =>
            {
            }, (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        await SaveReceiptPrinterConfiguration();
                    }
                });
            }, true, AppRes.Loading);
        }
    }
}
