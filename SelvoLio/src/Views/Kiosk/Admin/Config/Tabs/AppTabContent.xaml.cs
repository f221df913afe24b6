/*
 * Code-behind for a scrollable tab whose content is defined in XAML.
 */
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class AppTabContent : ScrollView{
/// <summary>
/// InitializeComponent builds the XAML-declared children; without it the view stays empty.
/// </summary>
public AppTabContent() {InitializeComponent();
}
}
