using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderCompletedTabContent : ScrollView
{
    /// <summary>
    /// Layout lives in the paired XAML; this constructor only loads it.
    /// </summary>
    public OrderCompletedTabContent()
    {
        // Must run before any named XAML element is accessed.
        InitializeComponent();
    }

    /// <summary>
    /// Builds the tab from its pieces: the success title, subtitle and logo editors.
    /// </summary>
    private void InitializeComponent()
    {
        Padding = new Thickness(15);
        Content = new VerticalStackLayout
        {
            Spacing = 20,
            Children = { CreateSuccessTitleEditor(), CreateSuccessSubTitleEditor(), CreateSuccessLogoEditor() }
        };
    }
}
