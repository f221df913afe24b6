/*
 * Builds two styles in code and stores them in the view's Resources once the XAML has loaded: one
 * for labels that show a transaction charge and one for bordered chips in the dialog header. Both
 * styles read colour and font-size entries from Resources by key, so those keys must be present
 * when the constructor runs. Light/dark colour pairs go through AppThemeBindings.Create.
 */
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

/// <summary>
/// Vue de la superposition de transaction par carte bancaire.
/// </summary>
public partial class CreditCardTransactionOverlayView : ContentView
{
    public CreditCardTransactionOverlayView()
    {
        // Runs first so that Resources already holds what the XAML declares before the factory
        // methods index into it.
        InitializeComponent();
        // Assigning by key replaces any existing entry with the same name.
        Resources["DialogTransactionChargeStyle"] = this.CreateDialogTransactionChargeStyle();
        Resources["DialogTransactionHeaderChipStyle"] = this.CreateDialogTransactionHeaderChipStyle();
    }

    private Style CreateDialogTransactionChargeStyle()
    {
        var style = new Style(typeof(Label));
        // Text colour follows the app theme, with Gray900 in light mode and White in dark mode.
        style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray900"], Dark = Resources["White"] }) });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        // The Normal state has no setters, so the label goes back to the base setters. Disabled
        // swaps the text colour to a muted gray for each theme.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = new VisualStateGroupList
            {
                new VisualStateGroup
                {
                    Name = "CommonStates",
                    States =
                    {
                        new VisualState { Name = "Normal" },
                        new VisualState
                        {
                            Name = "Disabled",
                            Setters =
                            {
                                new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] }) }
                            }
                        }
                    }
                }
            }
        });
        return style;
    }

    private Style CreateDialogTransactionHeaderChipStyle()
    {
        var style = new Style(typeof(Border));
        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray200"], Dark = Resources["Gray500"] }) });
        // Goes through the same type converter that XAML uses for StrokeShape="Rectangle". The
        // `as` cast gives null if the converted value is not an IShape.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as Microsoft.Maui.Graphics.IShape });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        // Written as a double literal to match the property's type.
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.0 });
        return style;
    }
}
