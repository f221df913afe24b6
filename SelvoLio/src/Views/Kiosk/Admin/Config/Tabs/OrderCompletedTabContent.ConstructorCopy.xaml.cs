/*
 * Builds this scroll view by loading the layout declared in its paired XAML markup.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderCompletedTabContent : ScrollView
{
	public OrderCompletedTabContent()
	{
		this.InitializeComponent();
	}
}
