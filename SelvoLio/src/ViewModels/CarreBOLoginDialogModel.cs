/*
 * Login dialog for web API credentials. It is prefilled from the stored user, password and server
 * index, and on validation pushes the edited values into both the settings stores and the current
 * business context. Either button closes the dialog and reports the outcome through Callback: true
 * for validation, false for cancel.
 */
using System;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.ViewModels;

public partial class CarreBOLoginDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private string _WebApiUser;

    [ObservableProperty]
    private string _WebApiPassword;

    [ObservableProperty]
    private int _WebApiSvrIndex;

    [ObservableProperty]
    private bool _IsPasswordClearText;

    [ObservableProperty]
    private bool _OptionsVisible;

    public CarreBOLoginDialogModel(ViewModelService viewModelService, string title, string message) : base(viewModelService)
    {
        this._Title = title;
        this._Message = message;
        // The user and password come from the secure settings store, while the server index comes
        // from the ordinary settings.
        this._WebApiUser = ViewModelService.SecureSettingsService.WebApiUser;
        this._WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword;
        this._WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;
    }

    public override void Loaded()
    {
        base.Loaded();
    }

    public Action<bool?> Callback { get; internal set; }

    [RelayCommand]
    private void Valid()
    {
        // Each chained assignment writes the edited value to a settings store and then to
        // BusinessContext.Current, so both hold the same values. The request provider's token is
        // reset only after all three are in place.
        BusinessContext.Current.WebApiUserName = ViewModelService.SecureSettingsService.WebApiUser = WebApiUser;
        BusinessContext.Current.WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword = WebApiPassword;
        BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex = WebApiSvrIndex;
        ViewModelService.ApiRequestProvider.ResetToken();
        ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true);
    }

    [RelayCommand]
    private void Cancel()
    {
        ViewModelService.CloseDialogAsync();
        // The stored settings and the context are left untouched, so any edits are dropped.
        Callback?.Invoke(false);
    }
}
