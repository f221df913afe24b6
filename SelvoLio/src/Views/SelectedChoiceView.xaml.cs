using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    /// <summary>
    /// Vue Sélection d'un choix
    /// </summary>
    public partial class SelectedChoiceView : ContentView
    {
    }
}
