/*
 * Builds the developer page's resources in code: a converter, a gray palette, a border style and a
 * back-button style, all added to the page's resource dictionary by key. The constructor registers
 * them before the XAML loads so key lookups in markup can find them. The static helpers create
 * bindings whose paths come from nameof on the view model or ApplicationObject, so a renamed
 * property changes the path with it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class DevelopperView : ContentPage
{
    public DevelopperView()
    {
        // This must run before InitializeComponent, because the markup resolves these keys while
        // it loads.
        AddPageResources();
        InitializeComponent();
    }   

    private void AddPageResources()
    {
        // Each key can be added only once to this dictionary.
        Resources.Add("BoolToSelectedBackgroundColorConverter", new BoolToSelectedBackgroundColorConverter());
        Resources.Add("FamilyBorderStyle", CreateFamilyBorderStyle());
        Resources.Add("Gray300", Color.FromRgb(0xAC, 0xAC, 0xAC));
        Resources.Add("Gray600", Color.FromRgb(0x40, 0x40, 0x40));
        Resources.Add("Gray900", Color.FromRgb(0x21, 0x21, 0x21));
        Resources.Add("White", Colors.White);
        Resources.Add("Black", Colors.Black);
        Resources.Add("Gray200", Color.FromRgb(0xC8, 0xC8, 0xC8));
        Resources.Add("Gray500", Color.FromRgb(0x6E, 0x6E, 0x6E));
        Resources.Add("Gray100", Color.FromRgb(0xE1, 0xE1, 0xE1));
        Resources.Add("Gray400", Color.FromRgb(0x91, 0x91, 0x91));
        Resources.Add("Gray950", Color.FromRgb(0x14, 0x14, 0x14));
        Resources.Add("ShadowColor", Color.FromRgba(0x00, 0x00, 0x00, 0x40));
        Resources.Add("BackgroundLight", Color.FromRgb(0xF8, 0xF8, 0xF8));
        Resources.Add("BackButtonStyle", CreateBackButtonStyle());
    }

    private static Style CreateFamilyBorderStyle()
    {
        var style = new Style(typeof(Border));
        // These setters apply to every Border that uses this style: a 48-unit height, 10-unit
        // rounded corners and no stroke, so only its background shows.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 4, 4, 0) });
        style.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(4, 0, 4, 0) });
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(10) } });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 0d });
        return style;
    }

    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon is black under the light theme and white under the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // The base style is found by key at runtime, and the image setter added here is applied on
        // top of it.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static BindingBase CreateGoBackwardCommandBinding()
    {
        return new Binding(nameof(DevelopperViewModel.GoBackwardCommand));
    }

    private static BindingBase CreateViewModelNameVisibleBinding()
    {
        return new Binding(nameof(DevelopperViewModel.IsViewModelNameVisible));
    }

    private static BindingBase CreateViewModelNameBinding()
    {
        return new Binding(nameof(DevelopperViewModel.ViewModelName));
    }

    private static BindingBase CreateDisplayViewModelNameCommandBinding()
    {
        return new Binding(nameof(DevelopperViewModel.DisplayViewModelNameCommand));
    }

    /// <summary>
    /// The source is passed in so the command binds to the given object rather than to the current
    /// binding context.
    /// </summary>
    private static BindingBase CreateSelectFamilyCommandBinding(object source)
    {
        return new Binding(nameof(DevelopperViewModel.SelectFamilyCommand), source: source);
    }

    private static BindingBase CreateFamilyBinding()
    {
        // SelfPath binds to the binding context itself, not to one of its properties.
        return new Binding(Binding.SelfPath);
    }

    private static BindingBase CreateTouchCommandBinding(BindingMode mode)
    {
        return new Binding(nameof(ApplicationObject.TouchCommand), mode);
    }
}
