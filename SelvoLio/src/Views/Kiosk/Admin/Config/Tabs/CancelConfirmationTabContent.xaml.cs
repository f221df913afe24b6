/*
 * Scrollable view whose controls are built from its XAML markup by InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class CancelConfirmationTabContent : ScrollView
{
	public CancelConfirmationTabContent()
	{
		InitializeComponent();
	}
}
