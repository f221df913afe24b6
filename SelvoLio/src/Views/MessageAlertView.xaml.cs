using Microsoft.Maui.Controls;
using Brimera.ZalneRex.Agent.Contracts.Models.Web;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour MessageAlertItemView
/// </summary>
public partial class MessageAlertView : ContentView
{
    /// <summary>
    /// Builds the controls declared in the XAML for this alert view.
    /// </summary>
    public MessageAlertView()
    {
        InitializeComponent();
    }
}
