using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SelvoLio.Stores;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour TicketView
/// </summary>
public partial class TicketView : ContentView
{
    /// <summary>
    /// Builds the controls declared in the XAML for this ticket view.
    /// </summary>
    public TicketView()
    {
        this.InitializeComponent();
    }
}
