/*
 * Collects a merchant's name, phone and mail as one step of a licence-request wizard and returns
 * the result through Callback. Next will not continue until all three fields are filled; it then
 * opens a summary dialog. A LicenceRequestForm is built from the fields only when that summary is
 * confirmed. Each command closes a dialog through ViewModelService before invoking Callback. The
 * arguments tell the caller what happened: false for cancel, true with null for going back, and
 * true with a form for completion.
 */
using Brimera.Objects;
using Brimera.Objects.Licences;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class MerchantPreliminaryInfoFormDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;
    [ObservableProperty]
    private PosMachine _PosMachine;
    [ObservableProperty]
    private string _MerchantName;
    [ObservableProperty]
    private string _MerchantPhone;
    [ObservableProperty]
    private string _MerchantMail;
    [ObservableProperty]
    private string _Title;

    public MerchantPreliminaryInfoFormDialogModel(ViewModelService viewModelService, string title, PosMachine posMachine) : base(viewModelService)
    {
        _Title = title;
        _PosMachine = posMachine;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    override public void Loaded()
    {
        base.Loaded();
    }

    /// <summary>
    /// Set by the caller before any command runs; when it is null, the commands still close the
    /// dialog but report nothing.
    /// </summary>
    public Action<bool?, LicenceRequestForm?>? Callback { get; set; }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }

    [RelayCommand]
    private async Task Next()
    {
        // IsNullOrEmpty accepts a value made only of spaces, so such a field passes this check.
        if (string.IsNullOrEmpty(MerchantName) ||
            string.IsNullOrEmpty(MerchantPhone) ||
            string.IsNullOrEmpty(MerchantMail))
        {
            await ViewModelService.DisplayInformationAsync("Veuillez renseigner tous les champs");
        }
        else
        {
            string desciptiveNameOfTheRequestor = $"{MerchantName} ({MerchantMail}) ({MerchantPhone}) ";
            string licenceTypeDescription = $"{EInstallMode.TEST} / {ELicenceLevel.Pro}";
            WizardChoice licenceType = new()
            {
                LicenceObject = ELicenceObject.Other,
            };
            await ViewModelService.ShowSummaryLicenceDialog("Formulaire de demande de licence", desciptiveNameOfTheRequestor, licenceTypeDescription, licenceType, async (dialogResult, wizardChoice) =>
            {
                if (dialogResult == true && wizardChoice != null)
                {
                    LicenceRequestForm licenceRequestForm = new()
                    {
                        Comments = wizardChoice.AddedComment ?? string.Empty,
                        ContactMail = MerchantMail,
                        ContactName = MerchantName,
                        ContactPhone = MerchantPhone,
                    };
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, licenceRequestForm);
                }
            });
        }
    }

    [RelayCommand]
    private async Task Previous()
    {
        await ViewModelService.CloseDialogAsync();
        // Vrai pour rester dans l'assistant 
        Callback?.Invoke(true, null);
    }
}
