using Microsoft.Maui.Controls;
using SelvoLio.Utils;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour PosePanelView
/// </summary>
public partial class PosePanelView : ContentView
{

}
