/*
 * Sets up a colour-choice dialog page and builds some of its styles in code. The constructor hands
 * the result callback to the view model and makes the view model the binding source before the
 * XAML is loaded. The style factories return Grid, Label and Button styles with fixed margins,
 * fonts and alignment. Theme-dependent colours come either from SetAppThemeColor or from
 * CreateThemeBinding, which runs an AppThemeBindingExtension against a minimal value-target
 * provider.
 */
using Microsoft.Maui.Controls.Xaml;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ColorSelectDialog : ContentPage
{
    private readonly ColorSelectDialogModel _viewModel;

    public ColorSelectDialog(ColorSelectDialogModel viewModel, Action<bool, string> callback)
    {
        _viewModel = viewModel;
        // The view model calls this callback to return the chosen colour.
        _viewModel.Callback = callback;

        // Set before InitializeComponent, so bindings created from the XAML have the view model as
        // their source from the start.
        BindingContext = _viewModel;

        InitializeComponent();
    }

    private static Style CreateCloseButtonStyle()
    {
        // The icon colour follows the app theme: black in light mode and white in dark mode. The
        // rest of the button's look is inherited through the HeaderButtonStyle resource key.
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5CD",
            Size = 36d
        };
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Microsoft.Maui.Graphics.Colors.Black, Microsoft.Maui.Graphics.Colors.White);

        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private Style CreateHeaderGridStyle()
    {
        // This is an instance method because it reads this page's Resources, so the Gray025 and
        // Gray600 entries must exist there as Color values when it runs.
        var lightBackground = (Microsoft.Maui.Graphics.Color)Resources["Gray025"];
        var darkBackground = (Microsoft.Maui.Graphics.Color)Resources["Gray600"];

        var backgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
        // The setter is created first because the theme binding needs that setter as its target
        // object.
        backgroundSetter.Value = CreateThemeBinding(backgroundSetter, lightBackground, darkBackground);

        var style = new Style(typeof(Grid));
        style.Setters.Add(backgroundSetter);
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }

    private static Style CreateTitleLabelStyle(double largeFontSize, double mediumFontSize)
    {
        // Phones get the medium size and other idioms the large one; for example, (24, 18) gives
        // 18 on a phone and 24 on a tablet.
        var fontSize = DeviceInfo.Current.Idiom == DeviceIdiom.Phone ? mediumFontSize : largeFontSize;

        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        return style;
    }

    private static Style CreateContentGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private static BindingBase CreateThemeBinding(Setter setter, object light, object dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        // ProvideValue asks the service provider for an IProvideValueTarget, which
        // SetterValueTarget supplies.
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterValueTarget(setter));
    }

    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter)
        {
            TargetObject = setter;
        }

        public object TargetObject { get; }

        /// <summary>
        /// Points at the Setter.Value property, which is where the binding will be stored.
        /// </summary>
        public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

        public object GetService(Type serviceType)
        {
            // Only IProvideValueTarget is served; any other requested service gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
