/*
 * A content view whose visual tree comes from its paired XAML, exposing a command and a command
 * parameter as bindable properties that callers can bind or set.
 */
using System.Windows.Input;
using Brimera.Common;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace SelvoLio.Controls;

public partial class ProductPageHolderGridStyleRenriLiaView : ContentView
{
    /// <summary>
    /// The default is null and the binding is one way, so a bound source flows into the view but
    /// the view never pushes values back.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", returnType: typeof(ICommand), declaringType: typeof(ProductPageHolderGridStyleRenriLiaView), defaultValue: default(ICommand), defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", returnType: typeof(object), declaringType: typeof(ProductPageHolderGridStyleRenriLiaView), defaultValue: default(object), defaultBindingMode: BindingMode.OneWay);

    public ProductPageHolderGridStyleRenriLiaView()
    {
        // Builds the elements declared in the XAML; they do not exist before this call.
        InitializeComponent();
    }

    public ICommand Command
    {
        // The cast is safe because the property was registered with the ICommand return type.
        get => ((ICommand)(GetValue(CommandProperty)));
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }
}
