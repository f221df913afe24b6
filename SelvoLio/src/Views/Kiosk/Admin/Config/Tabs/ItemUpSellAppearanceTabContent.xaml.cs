/*
 * Scrollable tab whose layout comes from its paired XAML markup.
 */
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ItemUpSellAppearanceTabContent : ScrollView
{
    public ItemUpSellAppearanceTabContent()
    {
        // Builds the XAML-declared controls; named elements are null before this runs.
        InitializeComponent();
    }
}
