/*
 * Builds the page by adding page resources, loading its XAML, then taking its view model from the
 * app's service container as binding context.
 */
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
    public TimeTrackingUserHomeView()
    {
        AddPageResources();
        InitializeComponent();

        // A missing current application or unregistered view model throws instead of leaving the
        // page unbound.
        BindingContext = IPlatformApplication.Current?.Services.GetService<TimeTrackingUserHomeViewModel>()
            ?? throw new InvalidOperationException("TimeTrackingUserHomeViewModel non configure.");
    }

}
