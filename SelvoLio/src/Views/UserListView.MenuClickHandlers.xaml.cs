using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using System;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{
    /// <summary>
    /// Constructeur de la classe
    /// </summary>
    public UserListView(UserListViewModel vm)
    {
        // The page model stays disabled until OnAppearing runs, which sets IsEnabled back to true.
        InitializeComponent();
        ScrollHeader.BackCommand = vm?.GoBackwardCommand;
        BindingContext = vm;
        vm.IsEnabled = false;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The wiring is done on every appearance, so it always uses the BindingContext that is
        // current at that moment.
        UserCardView.DisplayViewModelNameCommand = (BindingContext as UserListViewModel)?.DisplayViewModelNameCommand;
        UserCardView.ShowOptionsCommand = (BindingContext as UserListViewModel)?.ShowOptionsCommand;
        // Selection stays off when there is no page model or CanSelectUser is false.
        UserCardView.IsSelectable = (BindingContext as UserListViewModel)?.CanSelectUser ?? false;

        // Active dialog
        ActiveDialog.ViewModel = (BindingContext as UserListViewModel);
        ((BindingContext as UserListViewModel)!).IsEnabled = true;
        // ActiveOnly is set back to true on every appearance, so returning to the page shows
        // active users again.
        ActiveDialog.SelectedTextCommand = (BindingContext as UserListViewModel)!.SelectActiveDialogCommand;
        ((BindingContext as UserListViewModel)!).ActiveOnly = true;

        // Role filter dialog
        RoleFilterDialog.SelectedTextCommand = (BindingContext as UserListViewModel)!.SelectRoleFilterCommand;
        // The dialogs are given the filters that the page model keeps, so they show the current
        // choice.
        RoleFilterDialog.SelectedText = (BindingContext as UserListViewModel)!.RoleFilter!;

        // Name filter dialog
        NameFilterDialog.ViewModel = (BindingContext as UserListViewModel)!;
        NameFilterDialog.TapCommand = (BindingContext as UserListViewModel)!.SelectRoleFilterCommand;
        NameFilterDialog.SelectedText = (BindingContext as UserListViewModel)!.NameFilter!;
    }

    /// <summary>
    /// Affiche/masque le menu droit avec l’outil de recherche
    /// </summary>
    private void OnSearchClicked(object sender, EventArgs e)
    {
        var vm = BindingContext as UserListViewModel;
        // This click only opens the options panel. It is ignored while busy or while the panel is
        // already shown.
        if (vm.IsBusy == false && vm.OptionsVisible == false)
        {
            vm.ShowOptionsCommand.Execute(null);
        }
    }

    /// <summary>
    /// Affiche le menu droit avec les fonctions complémentaires (non utilisé)
    /// </summary>
    private void OnMenuClicked(object sender, EventArgs e)
    {
        var vm = BindingContext as UserListViewModel;
        // This click only toggles when the panel is visible, so it only closes it.
        if (vm.IsBusy == false && vm.OptionsVisible)
        {
            vm.ShowOptionsCommand.Execute(null);
        }
    }

    /// <summary>
    /// Ajoute un utilisateur caissier dans la liste
    /// </summary>
    private void OnCashierClicked(object sender, EventArgs e)
    {
        var vm = BindingContext as UserListViewModel;
        // This is ignored while busy or while the options panel is shown.
        if (vm.IsBusy == false && vm.OptionsVisible == false)
        {
            vm.AddUserCommand.Execute(null);
        }
    }

    /// <summary>
    /// Exporte la liste des utilisateurs au format PDF
    /// </summary>
    private void OnPdfClicked(object sender, EventArgs e)
    {
        var vm = BindingContext as UserListViewModel;
        if (vm.IsBusy == false && vm.OptionsVisible == false)
        {
            vm.ExportPDFCommand.Execute(null);
        }
    }

    /// <summary>
    /// Accès à la fenêtre de liste des roles et droits
    /// </summary>
    private void OnRoleClicked(object sender, EventArgs e)
    {
        var vm = BindingContext as UserListViewModel;
        // Only IsBusy blocks this, so the role list opens even while the options panel is shown.
        if(vm.IsBusy == false)
        {
            vm.GoToRoleListCommand.Execute(null);
        }
    }
}
