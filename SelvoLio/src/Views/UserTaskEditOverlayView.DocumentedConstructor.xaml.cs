using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Vue UI pour l'overlay d'édition d'une UserTask.
/// </summary>
public partial class UserTaskEditOverlayView : ContentView
{
	/// <summary>
	/// Code-behind only builds the XAML; editing logic lives in bound view model.
	/// </summary>
	public UserTaskEditOverlayView()
	{
		InitializeComponent();
	}
}
