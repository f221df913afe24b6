/*
 * Creates the page without arguments, loading only its XAML-defined layout.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class KeyboardSettingsView : ContentPage
{
    public KeyboardSettingsView()
    {
        // Must run before any element named in the XAML is used.
        InitializeComponent();
    }
}
