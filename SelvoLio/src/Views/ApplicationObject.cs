/*
 * Holds one application entry's display data as observable properties and runs its stored callback
 * when opened; OpenCommand and the generated Touch command both invoke the same GoToCallback.
 */
using MudBlazor;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class ApplicationObject : ObservableObject
{
    /// <summary>
    /// Wraps the async callback in an Action that hands the returned task to FireAndForget.Forget
    /// instead of awaiting it.
    /// </summary>
    public ApplicationObject(string name, bool isPaidApplication, string lightImage, string darkImage, Func<Task> goToCallback) : this(name, isPaidApplication, lightImage, darkImage, () => { FireAndForget.Forget(goToCallback(), ".ctor"); })
    {
    }

    public ApplicationObject(string name, bool isPaidApplication, string lightImage, string darkImage, Action goToCallback)
    {
        _Name = name;
        _LightImage = lightImage;
        _DarkImage = darkImage;
        _IsPaidApplication = isPaidApplication;
        _GoToCallback = goToCallback;
    }

    [ObservableProperty] private Action? _GoToCallback;
    [ObservableProperty] private string _Name;
    /// <summary>
    /// Neither constructor sets this, so it stays null until assigned.
    /// </summary>
    [ObservableProperty] private string _Description;
    [ObservableProperty] private bool _IsPaidApplication;
    [ObservableProperty] private string _DarkImage;
    [ObservableProperty] private string _LightImage;

    public bool IsPrimary { get; init; } = false;

    public ICommand OpenCommand => new Command(() => GoToCallback?.Invoke());

    /// <summary>
    /// An unspecified theme or no current application falls through to LightImage.
    /// </summary>
    public string? Image => Microsoft.Maui.Controls.Application.Current != null && Microsoft.Maui.Controls.Application.Current.UserAppTheme == AppTheme.Dark ? DarkImage : LightImage;

    [RelayCommand]
    private void Touch()
    {
        GoToCallback?.Invoke();
    }
}
