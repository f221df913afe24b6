/*
 * Hosts MainViewModel as the page's binding context and forwards page lifecycle events to it,
 * logging startup trace marks around construction and first appearance. On each navigation it
 * calls Loaded only while IsLoaded is false, then always calls OnNavigateTo.
 */
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class MainView : ContentPage
{
    public MainView(MainViewModel viewModel)
    {
        StartupTrace.Mark("MainView ctor : debut");
        InitializeComponent();
        StartupTrace.Mark("MainView ctor : InitializeComponent");

        // The view model is injected through the constructor, and the XAML bindings read their
        // data from it.
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        StartupTrace.Mark("MainView OnAppearing");
        (BindingContext as MainViewModel)!.OnAppearing();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // Direct casts throw if BindingContext is not a MainViewModel.
        if (!((MainViewModel) BindingContext).IsLoaded)
        {
            ((MainViewModel) BindingContext).Loaded();
        }
        ((MainViewModel) BindingContext).OnNavigateTo();
    }

    protected override void OnDisappearing()
    {
        HideKeyboard();
        base.OnDisappearing();
    }

    private void HideKeyboard()
    {
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        HideKeyboard();
    }
}
