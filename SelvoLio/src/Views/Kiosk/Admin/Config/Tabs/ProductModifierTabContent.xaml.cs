using CommunityToolkit.Maui.Views;
using SelvoLio.Behaviors;
using Brimera.ApplicationObjects;
using System.Xml.Serialization;
using Plugin.Maui.Audio;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// Tab for configuring product modifiers; its layout is defined in the accompanying XAML, so
    /// this class adds no behavior beyond loading it.
    /// </summary>
    public ProductModifierTabContent()
    {
        // Builds the controls declared in XAML; named elements stay null until this runs.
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
