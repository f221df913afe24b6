using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour MessengerAlertViewerView
/// </summary>
public partial class MessengerAlertViewerView : ContentView
{
    /// <summary>
    /// Builds the controls declared in the XAML for this view.
    /// </summary>
    public MessengerAlertViewerView()
    {
        InitializeComponent();
    }
}
