/*
 * Drives a dialog that creates or edits a point-of-sale machine record and manages its licence
 * keys. For a new machine, Loaded counts existing machines of the same device type, derives a
 * default name from that count, and then hashes business and machine details into a short service
 * id. For an existing machine, it resolves the profile name and shows licence end dates that match
 * the machine's service id. Commands edit the shared PosMachine instance in place, and Valid
 * either registers or saves it through the API before closing and reporting back through Callback.
 */
using Brimera.ApplicationObjects;
using static Brimera.Common.Extensions;
using Brimera.Objects;
using Brimera.Objects.Licences;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Security.Cryptography;
using System.Text;
using DeviceType = Brimera.Objects.DeviceType;

namespace SelvoLio.ViewModels;

public partial class MachineConfigFormDialogModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Vertical placement is taken from the app dialog preferences in the constructor, and the
    /// height is chosen in Loaded depending on whether the machine is new.
    /// </summary>
    [ObservableProperty] private LayoutOptions _VerticalOptions;
    [ObservableProperty] private int _DialogHeight;

    /// <summary>
    /// The edited instance is the one passed in (or the one reloaded in ObtainLicense), and the
    /// same object is handed back through Callback on success.
    /// </summary>
    [ObservableProperty] private PosMachine _PosMachine;
    [ObservableProperty] private bool _IsNew;
    /// <summary>
    /// Holds the count of already indexed machines sharing this device type, and AssignMachineName
    /// builds the default name from it.
    /// </summary>
    [ObservableProperty] private decimal _TotalPosMachines;

    [ObservableProperty] private string _MachineName = string.Empty;
    [ObservableProperty] private string _EndLicence = string.Empty;
    [ObservableProperty] private string _EndLicenceExtension = string.Empty;
    [ObservableProperty] private string _PosMachineProfilName = string.Empty;
    [ObservableProperty] private bool _OptionsVisible;

    [ObservableProperty] private string _Title;

    public MachineConfigFormDialogModel(ViewModelService viewModelService, string title, PosMachine posMachine, bool isNew) : base(viewModelService)
    {
        Title = title;
        PosMachine = posMachine;
        IsNew = isNew;
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    public override void Loaded()
    {
        base.Loaded();
        // For a new machine the order matters: the count feeds the generated name, and that name
        // is part of the service id hash input.
        if (IsNew)
        {
            DialogHeight = 360;
            RefreshTotalPosMachines();
            AssignMachineName();
            InitializeServiceID();
        }  else
        {
            DialogHeight = 880;
            RefreshPosMachineProfilName();

            // An end date is displayed only when the key is non-empty and its service id matches
            // this machine; otherwise the field keeps its current value, which starts empty.
            if (!string.IsNullOrEmpty(PosMachine.LicenceKey))
            {
                LicenceReader licenceReader = new LicenceReader(PosMachine.LicenceKey);

                if (licenceReader.IsValidServiceId(PosMachine.ServiceId))
                {
                    EndLicence = licenceReader.EndDateAsString;
                }
            }

            if (!string.IsNullOrEmpty(PosMachine.LicenceKeyExtension))
            {
                LicenceReader licenceReader = new LicenceReader(PosMachine.LicenceKeyExtension);

                if (licenceReader.IsValidServiceId(PosMachine.ServiceId))
                {
                    EndLicenceExtension = licenceReader.EndDateAsString;
                }
            }
        }
    }

    private void AssignMachineName()
    {
        // Each device family gets its own prefix plus count + 1, so with two existing kiosks the
        // count is 2 and the name becomes "B3"; the zero branch gives the same result as the
        // general formula. Device types matching no branch keep their existing name.
        if (PosMachine.DeviceType == DeviceType.Kiosk.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "B1" : "B" + (TotalPosMachines + 1);
            MachineName = "Nom de la borne";
        }
        else if (PosMachine.DeviceType == DeviceType.TC_360_640.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "TC1" : "TC" + (TotalPosMachines + 1);
            MachineName = "Nom du pad";
        }
        else if (PosMachine.DeviceType == DeviceType.TB_1280_800.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "TB1" : "TB" + (TotalPosMachines + 1);
            MachineName = "Nom de la tablette";
        }
        else if (PosMachine.DeviceType == DeviceType.TimeTracker.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "P1" : "P" + (TotalPosMachines + 1);
            MachineName = "Nom de la pointeuse";
        }
        else if (PosMachine.DeviceType == DeviceType.Tab.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "TAB1" : "TAB" + (TotalPosMachines + 1);
            MachineName = "Nom de la tablette";
        }
        else if (PosMachine.DeviceType == DeviceType.PC_1366_768.Code || PosMachine.DeviceType == DeviceType.PC_1024_768.Code)
        {
            PosMachine.Name = TotalPosMachines == 0 ? "PC1" : "PC" + (TotalPosMachines + 1);
            MachineName = "Nom de la caisse";
        }
    }

    private void InitializeServiceID()
    {
        // The hash input joins the business alternate id, the business name and the generated
        // machine name with '|', so renaming the machine or the business yields a different id.
        string rawServiceId = $"{BusinessContext.Current.BusinessEntityAltId1}|{BusinessContext.Current.BusinessEntityName}|{PosMachine.Name}";

        using (SHA256 sha256 = SHA256.Create())
        {
            byte[] raw = sha256.ComputeHash(Encoding.UTF8.GetBytes(rawServiceId));

            // BitConverter produces uppercase hex pairs separated by hyphens; removing the hyphens
            // gives 64 hex characters, and only the first 10 are kept as the service id.
            PosMachine.ServiceId = BitConverter.ToString(raw).Replace("-", "")[..10];
        }
    }

    private void RefreshPosMachineProfilName()
    {
        var posMachineProfils = ViewModelService.PosMachineProfilService.GetPosMachineProfils();
        // If the service returns null the name is left untouched; if no profile matches the
        // machine's profile id, the machine's own name stands in as the default profile label.
        if (posMachineProfils != null)
        {
            var posMachineProfilName = posMachineProfils.Where(it => it.PosMachineProfilId == PosMachine.PosMachineProfilId).Select(it => it.Name).FirstOrDefault();
            if (posMachineProfilName != null)
            {
                PosMachineProfilName = posMachineProfilName;
            }
            else
            {
                PosMachineProfilName = PosMachine.Name;
            }
        }
    }

    private void RefreshTotalPosMachines()
    {
        // Machines whose PosMachineIndex is -1 are excluded from the count.
        TotalPosMachines = ViewModelService.PosMachineService.GetPosMachines().Where(it => it.PosMachineIndex != -1 && it.DeviceType == PosMachine.DeviceType).Count();
    }

    /// <summary>
    /// Called with (true, machine) after a successful save or registration and with (false, null)
    /// on cancel.
    /// </summary>
    public Action<bool?, PosMachine> Callback { get; set; }

    [RelayCommand]
    private void Print()
    {
    }

    [RelayCommand]
    private void SelectPosMachineArea()
    {
        var posMachines = ViewModelService.PosMachineService.GetPosMachines();
        // Only activated machines supply area choices; each choice carries its source machine in
        // Tag.
        var choices = posMachines.Where(it => it.IsActivated).Select(it => new ChoiceItem() { Name = it.Area, Value = it.Area, Tag = it }).Distinct().ToArray();

        ViewModelService.ShowChoiceDialog("Choisir une zone", string.Empty, PosMachine.Area, choices, 1, (dialogResult, choice) =>
        {
            if (dialogResult.GetValueOrDefault() && choice != null)
            {
                PosMachine.Area = choice.Value;
            }
        });
    }

    [RelayCommand]
    private void SelectPosMachineProfil()
    {
        var posMachineProfils = ViewModelService.PosMachineProfilService.GetPosMachineProfils();

        var choices = posMachineProfils.Select(it => new ChoiceItem() { Name = it.Name, Value = it.Name, Tag = it }).DistinctBy(it => it.Name).ToList();
        // Add default profil
        choices.Add(new ChoiceItem() { Name = PosMachine.Name, Value = PosMachine.Name, Tag = PosMachine.Name });

        ViewModelService.ShowChoiceDialog("Choisir un profil", string.Empty, PosMachineProfilName, choices, 1, (dialogResult, choice) =>
        {
            // A non-null Tag is required, and the default entry added above passes this check
            // because its Tag is a string.
            if (dialogResult.GetValueOrDefault() && choice != null && choice.Value != null && choice.Tag != null)
            {
                PosMachineProfilName = choice.Value;
                // Picking the default entry carries a string Tag rather than a profile, so the
                // profile id resets to its default value.
                PosMachine.PosMachineProfilId = choice.Tag is PosMachineProfil profil ? profil.PosMachineProfilId : default;
            }
        });
    }

    [RelayCommand]
    private async Task Cancel()
    {
        // The dialog is closed before the caller is notified.
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }

    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task Valid()
    {
        if (IsNew)
        {
            // A new machine is stamped with the local modification time and registered; it is then
            // closed and returned without going through the save call used for existing machines.
            PosMachine.xModifiedDate = DateTime.Now;

            await RegisterPosMachine(PosMachine);
        
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, PosMachine);
        }
        else
        {
            // Existing machines are saved through the API and the dialog closes only in the
            // success handler.
            await this.CallApiAsync(() => ViewModelService.PosMachineService.SavePosMachineApiAsync(PosMachine),
                "Valid",
                async (data) =>
                {
                    await ViewModelService.CloseDialogAsync();

                    Callback?.Invoke(true, PosMachine);
                },
                (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                {
                    if (result.GetValueOrDefault())
                    {
                        // When the user confirms a retry, the whole Valid flow runs again and
                        // repeats the save with the current PosMachine state.
                        await Valid();
                    }
                }),
                true, AppRes.Processing);
        }
    }

    [RelayCommand]
    private void RequestLicense()
    {
        // A licence cannot be requested without a service id, because new machines only receive
        // one in InitializeServiceID.
        if (PosMachine.ServiceId == null)
        {
            return;
        }

        new RequestLicenceWorkFlow(ViewModelService, PosMachine, this).Run(async (result) =>
        {
            if (result.GetValueOrDefault())
            {
                ViewModelService.ShowPopupAsync("Licence demandée", 2000, "#323232", "White");
            }
        });
    }

    [RelayCommand]
    private void ObtainLicense()
    {
        new UpdateLicenceWorkFlow(ViewModelService, this, PosMachine).Run((result) =>
        {
            if (result.GetValueOrDefault())
            {
                var posMachines = ViewModelService.PosMachineService.GetPosMachines();
                // After a successful licence update, the machine is reloaded by id so that the new
                // keys are visible; if it is not found, the current instance is kept.
                PosMachine = posMachines.Where(it => it.PosMachineId == PosMachine.PosMachineId).FirstOrDefault() ?? PosMachine;

                if (!string.IsNullOrEmpty(PosMachine.LicenceKey))
                {
                    LicenceReader licenceReader = new LicenceReader(PosMachine.LicenceKey);

                    if (licenceReader.IsValidServiceId(PosMachine.ServiceId))
                    {
                        EndLicence = licenceReader.EndDateAsString;
                    }
                }

                if (!string.IsNullOrEmpty(PosMachine.LicenceKeyExtension))
                {
                    LicenceReader licenceReader = new LicenceReader(PosMachine.LicenceKeyExtension);

                    if (licenceReader.IsValidServiceId(PosMachine.ServiceId))
                    {
                        EndLicenceExtension = licenceReader.EndDateAsString;
                    }
                }
            }
        });
    }

    [RelayCommand]
    private async Task InputLicense()
    {
        await ViewModelService.ShowKeyboard("Entrer la licence", string.Empty, PosMachine.LicenceKey, (dialogResult, value) =>
        {
            if (dialogResult.GetValueOrDefault() && !string.IsNullOrEmpty(value))
            {
                // The validity message is informational only, because the entered key is stored
                // whether or not it passes the check.
                CheckLicense(value);

                PosMachine.LicenceKey = value;
            }
        }, false);
    }

    private void CheckLicense(string licenseKey)
    {
        if (new LicenceReader(licenseKey).IsValid(PosMachine.ServiceId))
        {
            ViewModelService.DisplayInformationAsync("Licence Valide");
        }
        else
        {
            ViewModelService.DisplayInformationAsync("Licence Invalide");
        }
    }

    private async Task RegisterPosMachine(PosMachine posMachine)
    {
        // Registration sends the machine id, the app's device name and the device type, and it
        // offers a retry on failure.
        await this.CallApiAsync(() => ViewModelService.PosMachineService.RegisterPosMachineApiAsync(posMachine.PosMachineId, AppConstants.DeviceName, posMachine.DeviceType),
        "RegisterPosMachine",
        (data) =>
        {

        },
        (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
        {
            if (result.GetValueOrDefault())
            {
                // A confirmed retry calls RegisterPosMachine again with the same machine,
                // repeating until it succeeds or the user declines.
                await RegisterPosMachine(posMachine);
            }
        }),
        true, AppRes.Processing);
    }
}
