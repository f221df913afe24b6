using Microsoft.Maui.Controls;
using SelvoLio.Utils;


namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour EditionKeyboardWrapperView
/// </summary>
public partial class EditionKeyboardWrapperView : ContentView
{

}
