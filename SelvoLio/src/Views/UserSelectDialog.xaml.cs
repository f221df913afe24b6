/*
 * Gives the caller's callback to the view model and calls its Loaded before building and binding
 * the page. Tapping a border toggles a selection flag and switches that border between the
 * Selected and Normal visual states.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserSelectDialog : ContentPage
{
    /// <summary>
    /// There is one flag for the whole page, so tapping a different border flips whatever state the
    /// last tap left.
    /// </summary>
    bool _isSelected;

    public UserSelectDialog(UserSelectDialogModel viewModel, Action<bool?, User?> callback)
    {
        viewModel.Callback = callback;
        viewModel.Loaded();
        InitializeComponent();
        BindingContext = viewModel;
    }


    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    void OnBorderTapped(object sender, TappedEventArgs e)
    {
        // Basculer l'état
        _isSelected = !_isSelected;

        // Changer l'état visuel si nécessaire
        var border = (Border)sender;
        if (_isSelected)
        {
            VisualStateManager.GoToState(border, "Selected");
        }
        else
        {
            VisualStateManager.GoToState(border, "Normal");
        }
    }
}
