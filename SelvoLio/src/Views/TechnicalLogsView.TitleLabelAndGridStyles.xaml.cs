/*
 * Builds two page styles in code: a title Label style whose font, color and size come from the
 * page's resources, and a Grid style that zeroes margin, padding and spacing. The label color is
 * an app-theme binding, produced by running the markup extension against a small provider that
 * names the setter's Value as its target.
 */
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
    private TechnicalLogsViewModel ViewModel => BindingContext as TechnicalLogsViewModel;

    /// <summary>
    /// Each resource lookup uses the dictionary indexer and a cast, so a missing key or a value of
    /// the wrong type throws while the style is being built.
    /// </summary>
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["TitleFontFamily"] });

        var textColor = new Setter { Property = Label.TextColorProperty };
        var themeColor = new AppThemeBindingExtension
        {
            Light = (Color)Resources["Gray900"],
            Dark = (Color)Resources["White"]
        };
        // ProvideValue asks the provider for IProvideValueTarget; SetterValueTarget answers with
        // this setter, so the result is a binding that follows the light or dark theme.
        textColor.Value = ((IMarkupExtension<BindingBase>)themeColor).ProvideValue(new SetterValueTarget(textColor));
        style.Setters.Add(textColor);

        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        double large = (double)Resources["FontSizeLarge"];
        double medium = (double)Resources["FontSizeMedium"];
        var fontSize = new OnIdiom<double> { Default = large, Phone = medium, Tablet = large };
        // The cast picks the value for the current device idiom once, at build time: phones get
        // medium, and tablets and all other idioms get large.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize });

        return style;
    }

    private static Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter)
        {
            TargetObject = setter;
        }

        public object TargetObject { get; }

        /// <summary>
        /// Reports the reflected Setter.Value property as the target.
        /// </summary>
        public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

        public object GetService(Type serviceType)
        {
            // Any other service request gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
