using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
#if WINDOWS
using Windows.Media.Protection.PlayReady;
#endif

namespace SelvoLio.ViewModels;

public partial class LicenceObjectDialogModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Receives true on every button; the string tells which: "Cancel", "Previous" or the Next
    /// parameter.
    /// </summary>
    public Action<bool?, string>? Callback { get; internal set; }

    public LicenceObjectDialogModel(ViewModelService viewModelService, string title) : base(viewModelService)
    {
        _Title = title;
    }

    public override void Loaded()
    {
        base.Loaded();
    }

    [RelayCommand]
    async Task Cancel()
    {
        // The dialog is closed before the callback runs, so the callback can open another dialog.
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, "Cancel");
    }

    [RelayCommand]
    async Task Next(string commandParameter)
    {
        await ViewModelService.CloseDialogAsync();
        // The command parameter from the view is passed through as the chosen step.
        Callback?.Invoke(true, commandParameter);
    }

    [RelayCommand]
    async Task Previous()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, "Previous");
    }


    [ObservableProperty]
    private string _Title;
}
