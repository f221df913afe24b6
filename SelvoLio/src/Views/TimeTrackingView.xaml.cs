/*
 * Code-behind for the time tracking view; it only loads its XAML.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio.Services;

namespace SelvoLio.Views;

public partial class TimeTrackingView : ContentView
{
    public TimeTrackingView()
    {
        InitializeComponent();
    }
}
