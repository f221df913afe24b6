/*
 * Builds two Grid styles in code and adds them to the page's resources, the second based on the
 * first. The base style gives a theme-dependent background and zero margin and padding. The
 * derived style swaps margin and padding for dynamic resource references.
 */
namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
    public TechnicalLogsView()
    {
        // The styles below are built after this call, so the color lookups read the resources
        // loaded by XAML; a missing key throws.
        this.InitializeComponent();
        {
            // Both colors are read once here, so later replacing those keys won't change this
            // style.
            Style headerGridStyle = new Style(typeof(Grid)) { Setters = { new Setter() { Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Microsoft.Maui.Graphics.Color)Resources["Gray025"], Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray600"] }) }, new Setter() { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Microsoft.Maui.Thickness() { Left = 0.0, Top = 0.0, Right = 0.0, Bottom = 0.0 } }, new Setter() { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Microsoft.Maui.Thickness() { Left = 0.0, Top = 0.0, Right = 0.0, Bottom = 0.0 } } } };
            if (this.Resources==null) this.Resources = new Microsoft.Maui.Controls.ResourceDictionary();
            // Add throws if the key already exists.
            this.Resources.Add("HeaderGridStyle", headerGridStyle);
        }
        {
            // BasedOn reads HeaderGridStyle from Resources, so the first block must run before
            // this one.
            Style pageHeaderGridStyle = new Style(typeof(Grid)) { BasedOn = (Style)Resources["HeaderGridStyle"], Setters = { new Setter() { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin") }, new Setter() { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding") } } };
            if (this.Resources==null) this.Resources = new Microsoft.Maui.Controls.ResourceDictionary();
            this.Resources.Add("PageHeaderGridStyle", pageHeaderGridStyle);
        }
    }
}
