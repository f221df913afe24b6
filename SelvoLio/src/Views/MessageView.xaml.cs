using Microsoft.Maui.Controls;
using Brimera.ZalneRex.Agent.Contracts.Models.Web;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour MessageView
/// </summary>
public partial class MessageView : ContentView
{
    /// <summary>
    /// Builds the controls declared in the XAML for this message view.
    /// </summary>
    public MessageView()
    {
        InitializeComponent();
    }
}
