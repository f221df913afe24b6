using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ItemUpSellAppearanceTabContent : ScrollView
{
	/// <summary>
	/// Creates a new instance of the <see cref="ItemUpSellAppearanceTabContent"/>.
	/// </summary>
	public ItemUpSellAppearanceTabContent()
	{
		// Builds the controls declared in the paired XAML; named elements are null until this
		// runs.
		InitializeComponent();
	}
}
