/*
 * Exposes a bindable command and a parameter for it, so XAML can bind an ICommand and a value to
 * this view; both values live in the bindable property store, not in fields.
 */
namespace SelvoLio.Controls;

using Microsoft.AspNetCore.Components.WebView.Maui;
using System.Windows.Input;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class ProductPageHolderGridStyleRenriLiaView : ContentView
{
    public ICommand Command
    {
        // Casts the stored value, which stays null until a command is set or bound.
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
    public object CommandParameter
    {
        // Any object is accepted, null included.
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create("Command", typeof(ICommand), typeof(ProductPageHolderGridView));

    public static readonly BindableProperty CommandParameterProperty =
      BindableProperty.Create("CommandParameter", typeof(object), typeof(ProductPageHolderGridView));
}
