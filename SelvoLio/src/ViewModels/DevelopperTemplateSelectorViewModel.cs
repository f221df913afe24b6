/*
 * Backs a template selector page with an observable Product that starts as a new instance, and a
 * back command that hands navigation to the injected service; Loaded only defers to the base class
 * and OnAppearing does nothing.
 */
using Brimera.Objects;
using SelvoLio.Models;
using SelvoLio.Views;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class DevelopperTemplateSelectorViewModel : BasePageViewModel
{
    private readonly ViewModelService _ViewModelService;

    private ViewModelService ViewModelService => _ViewModelService;

    [ObservableProperty]
    Brimera.Objects.Product product = new();

    public DevelopperTemplateSelectorViewModel(ViewModelService viewModelService)
    {
        _ViewModelService = viewModelService;
    }
    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    public override void Loaded()
    {
        base.Loaded();
    }

    public override void OnAppearing()
    {

    }

}
