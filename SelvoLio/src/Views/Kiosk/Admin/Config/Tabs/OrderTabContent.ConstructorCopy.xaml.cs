/*
 * Constructs a scrollable view whose content is loaded from its paired XAML markup.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderTabContent : ScrollView
{
    public OrderTabContent()
    {
        InitializeComponent();
    }
}
