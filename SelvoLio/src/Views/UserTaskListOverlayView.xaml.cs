/*
 * Code-behind for a .NET MAUI ContentView whose constructor only builds its XAML layout.
 */
#pragma warning disable
#nullable disable annotations
namespace SelvoLio.Views;
/// <summary>
/// UserTaskListOverlayView partial view
/// </summary>
public partial class UserTaskListOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    public UserTaskListOverlayView()
    {
        // Creates the XAML-declared child elements, so it must run before they are used.
        InitializeComponent();
    }
}
