/*
 * Wires the cash register list page's controls to its view model in code instead of in XAML
 * markup. The constructor builds the named controls, then attaches each binding by property path.
 * The paths resolve against whatever BindingContext the page later receives, so no view model is
 * created here. String-path bindings and typed lambda bindings are mixed; the lambda form lets the
 * compiler check the property.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class CashRegisterListView : ContentPage
{
    public CashRegisterListView()
    {
        // This must run before any SetBinding call, because it creates and assigns the named
        // controls used below.
        InitializeComponent();

        ValidButton.SetBinding(Button.CommandProperty, nameof(CashRegisterListViewModel.ValidCommand));
        // HeaderPanel and FilterPanel both follow the same IsEnabled flag, so one value enables or
        // disables both areas together.
        HeaderPanel.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(CashRegisterListViewModel.IsEnabled), BindingMode.TwoWay));
        ViewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(CashRegisterListViewModel.IsViewModelNameVisible), BindingMode.TwoWay));
        ViewModelNameLabel.SetBinding(Label.TextProperty, static (CashRegisterListViewModel o) => o.ViewModelName);
        ViewModelNameGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CashRegisterListViewModel.DisplayViewModelNameCommand));
        // ShowOptionsGesture and HideOptionsGesture both invoke ShowOptionsCommand, so showing and
        // hiding the options both go through that one command.
        ShowOptionsGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CashRegisterListViewModel.ShowOptionsCommand));
        FilterPanel.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(CashRegisterListViewModel.IsEnabled), BindingMode.TwoWay));
        // Tapping the entry area and pressing ActiveOnlyButton run the same
        // SelectActiveDialogCommand.
        ActiveOnlyGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CashRegisterListViewModel.SelectActiveDialogCommand));
        ActiveOnlyEntry.SetBinding(Entry.TextProperty, static (CashRegisterListViewModel o) => o.ActiveOnly, BindingMode.TwoWay);
        ActiveOnlyButton.SetBinding(Button.CommandProperty, nameof(CashRegisterListViewModel.SelectActiveDialogCommand));
        NameFilterEntry.SetBinding(Entry.TextProperty, static (CashRegisterListViewModel o) => o.NameFilter, BindingMode.TwoWay);
        PosMachinesList.SetBinding(ItemsView.ItemsSourceProperty, static (CashRegisterListViewModel o) => o.PosMachines, BindingMode.TwoWay);
        EmptyCollectionView.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.IsCollectionEmpty, BindingMode.TwoWay);
        TotalMachinesLabel.SetBinding(Label.TextProperty, static (CashRegisterListViewModel o) => o.TotalMachines, BindingMode.TwoWay);
        // IsBusy feeds three bindings: whether the indicator spins, whether the indicator is
        // visible and whether the overlay is visible.
        BusyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, static (CashRegisterListViewModel o) => o.IsBusy, BindingMode.TwoWay);
        BusyMessageLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashRegisterListViewModel.BusyMessage), BindingMode.TwoWay));
        BusyOverlay.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.IsBusy);
        BusyIndicator.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.IsBusy);
        OptionsPanel.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.OptionsVisible, BindingMode.TwoWay);
        HideOptionsGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CashRegisterListViewModel.ShowOptionsCommand));
        // Both buttons are shown only while IsDevMode is true.
        AddNewMachineButton.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.IsDevMode);
        AddNewMachineButton.SetBinding(Button.CommandProperty, nameof(CashRegisterListViewModel.AddNewMachineCommand));
        PosMachineProfilesButton.SetBinding(VisualElement.IsVisibleProperty, static (CashRegisterListViewModel o) => o.IsDevMode);
        PosMachineProfilesButton.SetBinding(Button.CommandProperty, nameof(CashRegisterListViewModel.GoToPosMachineProfilListCommand));
    }
}
