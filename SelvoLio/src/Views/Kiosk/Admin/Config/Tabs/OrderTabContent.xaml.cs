using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;
public partial class OrderTabContent : ScrollView
{
    /// <summary>
    /// Code-behind only; bindings and layout come from the XAML.
    /// </summary>
    public OrderTabContent()
    {
        // Must run first so named XAML elements exist before use.
        InitializeComponent();
    }

    /// <summary>
    /// Builds the tab from its pieces: the panels, then the product page button, grid and item
    /// button sections.
    /// </summary>
    private void InitializeComponent()
    {
        Padding = new Thickness(15);
        var layout = new VerticalStackLayout { Spacing = 20 };
        layout.Add(CreateOrderPanels());
        AddProductPageButtonSection(layout);
        AddProductGridSection(layout);
        AddProductItemButtonSection(layout);
        Content = layout;
    }
}
