/*
 * Lets XAML set or bind a command and its argument on the product grid view; neither property
 * declares a default value or change callback.
 */
using System.Windows.Input;
using SelvoLio.Models;
using Microsoft.Maui.Controls;

namespace SelvoLio.Controls;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class ProductPageHolderGridView : ContentView
{
    /// <summary>
    /// Accepts only ICommand values, so the property stays null until a command is set.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
        nameof(Command),
        typeof(ICommand),
        typeof(ProductPageHolderGridView));

    /// <summary>
    /// Typed as object, so any argument value can be passed.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
        "CommandParameter",
        typeof(object),
        typeof(ProductPageHolderGridView));
}
