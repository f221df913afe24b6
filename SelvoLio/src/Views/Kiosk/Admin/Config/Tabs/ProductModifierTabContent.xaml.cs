using CommunityToolkit.Maui.Views;
using SelvoLio.Behaviors;
using Brimera.ApplicationObjects;
using System.Xml.Serialization;
using Plugin.Maui.Audio;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// Tab for configuring product modifiers; its layout is built in code by InitializeComponent
    /// below, so this class adds no behavior beyond building it.
    /// </summary>
    public ProductModifierTabContent()
    {
        // Builds the tab's sections; the tab is empty until this runs.
        InitializeComponent();
    }

    /// <summary>
    /// Builds the tab from its pieces: the image, title and previous-selections sections.
    /// </summary>
    private void InitializeComponent()
    {
        Padding = new Thickness(15);
        Content = new VerticalStackLayout
        {
            Spacing = 20,
            Children = { CreateProductModifierImageSection(), CreateProductModifierTitleSection(), CreateProductModifierPreviousSelectionsSection() }
        };
    }
}
