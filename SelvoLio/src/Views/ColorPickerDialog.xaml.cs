/*
 * Code-behind for a MAUI page that stores the caller's callback, which takes a nullable bool and a
 * Color, on the given view model and binds the page to that model.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ColorPickerDialog : ContentPage
{
    public ColorPickerDialog(ColorPickerDialogModel viewModel, Action<bool?, Color> callback)
    {
        InitializeComponent();

        viewModel.Callback = callback;
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
}
