namespace SelvoLio.Controls;

using Microsoft.AspNetCore.Components.WebView.Maui;
using System.Windows.Input;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class ProductPageHolderGridStyleRenriLiaView : ContentView
{
    public ICommand Command { get; set; }
    public object CommandParameter { get; set; }

    /// <summary>
    /// Registers "Command" so the hosting screen can bind it; the name string must match the
    /// property name exactly.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create("Command", typeof(ICommand), typeof(ProductPageHolderGridView));

    /// <summary>
    /// Same for "CommandParameter", the value that goes with the command.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
      BindableProperty.Create("CommandParameter", typeof(object), typeof(ProductPageHolderGridView));
}
