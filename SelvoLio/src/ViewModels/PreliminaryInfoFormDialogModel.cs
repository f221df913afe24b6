/*
 * Shows a licence request's requestor, sub-type, install mode and licence level as one wizard
 * step. The user can change the install mode, and the licence level except on smartphones, through
 * choice dialogs. The selection commands only update the observable properties. Nothing is
 * returned until Next, Previous or Cancel closes the dialog and reports through Callback. Next
 * passes the current InstallMode and LicenceLevel, while Previous and Cancel pass nulls and differ
 * only in the leading flag.
 */
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class PreliminaryInfoFormDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private PosMachine _PosMachine;

    [ObservableProperty]
    private string _Requestor;
    [ObservableProperty]
    private ELicenceLevel _LicenceLevel;
    [ObservableProperty]
    private EInstallMode _InstallMode;
    [ObservableProperty]
    private string _LicenceSubType;
    [ObservableProperty]
    private string _Title;

    /// <summary>
    /// Assigns the backing fields directly, so no change notifications are raised while the dialog
    /// is being built.
    /// </summary>
    public PreliminaryInfoFormDialogModel(ViewModelService viewModelService, string title, string requestor,
        ELicenceLevel licenceLevel, EInstallMode installMode, string LicenceSubType, PosMachine posMachine) : base(viewModelService)
    {
        _Title = title;
        _Requestor = requestor;
        _LicenceLevel = licenceLevel;
        _InstallMode = installMode;
        _LicenceSubType = LicenceSubType;
        _PosMachine = posMachine;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    override public void Loaded()
    {
        base.Loaded();
    }

    /// <summary>
    /// Without a handler set, each command still closes the dialog but nothing is reported.
    /// </summary>
    public Action<bool?, EInstallMode?, ELicenceLevel?>? Callback { get; set; }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null, null);
    }

    [RelayCommand]
    private async Task Next()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, InstallMode, LicenceLevel);
    }

    [RelayCommand]
    private async Task Previous()
    {
        await ViewModelService.CloseDialogAsync();
        // Vrai pour rester dans l'assistant 
        Callback?.Invoke(true, null, null);
    }

    [RelayCommand]
    private async Task SelectInstallMode()
    {
        // Each entry carries the enum in Tag, which the callback reads back; Value holds its name
        // and Name its display text.
        var choices = new ChoiceItem[]
        {
            new ChoiceItem
            {
                Value = EInstallMode.PROD.ToString(),
                Name = EInstallMode.PROD.GetDisplayName(),
                Tag = EInstallMode.PROD,
                Description = "Etablissement réel"
            },
            new ChoiceItem
            {
                Value = EInstallMode.DEMO.ToString(),
                Name =  EInstallMode.DEMO.GetDisplayName(),
                Tag = EInstallMode.DEMO,
                Description = "Démonstration commerciale"
            },
            new ChoiceItem
            {
                Value = EInstallMode.TEST.ToString(),
                Name =  EInstallMode.TEST.GetDisplayName(),
                Tag = EInstallMode.TEST,
                Description = "Test technique"
            }
        };
        await ViewModelService.ShowChoiceDialog("Choisir le type d'installation", string.Empty, string.Empty, choices, 1,
            (dialogResult, choice) =>
            {
                // L'utilisateur valide un choix dans la liste
                if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
                {
                    // Tag holds the boxed EInstallMode set above, so the cast unboxes it.
                    // Assigning through the generated property raises the change notification that
                    // refreshes the view. A dismissed dialog or an empty choice leaves the current
                    // mode unchanged.
                    InstallMode = (EInstallMode)choice.Tag;
                }
            });
    }

    [RelayCommand]
    private async Task SelectLicenceLevel()
    {
        // On a smartphone the level cannot be changed here and stays as passed to the constructor.
        if (PosMachine.IsSmartphone)
        {
            return;
        }

        var choices = new ChoiceItem[]
        {
            new ChoiceItem
            {
                Value = ELicenceLevel.Lite.ToString(),
                Name = ELicenceLevel.Lite.GetDisplayName(),
                Tag = ELicenceLevel.Lite,
                Description = string.Empty
            },
            new ChoiceItem
            {
                Value = ELicenceLevel.Pro.ToString(),
                Name =  ELicenceLevel.Pro.GetDisplayName(),
                Tag = ELicenceLevel.Pro,
                Description = string.Empty
            }
        };
        await ViewModelService.ShowChoiceDialog("Choisir le niveau de licence", string.Empty, string.Empty, choices, 1,
            (dialogResult, choice) =>
            {
                // L'utilisateur valide un choix dans la liste
                if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
                {
                    // Same pattern as the install mode: the cast recovers the ELicenceLevel from
                    // Tag, and a cancelled or empty choice keeps the previous level.
                    LicenceLevel = (ELicenceLevel)choice.Tag;
                }
            });
    }
}
