/*
 * Code-behind for the switching flag view, which binds its XAML to itself.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Utils;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class OnSwitchingFlagView : ContentView
{
    public OnSwitchingFlagView()
    {
        InitializeComponent();
        BindingContext = this;
    }
}
