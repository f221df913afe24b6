/*
 * Gives the page a parameterless constructor that loads its XAML-declared layout.
 */
using Brimera.CarreWebComponents;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class UserTaskListDialog : ContentPage
{
    public UserTaskListDialog()
    {
        // Named XAML elements stay null until this call builds them.
        InitializeComponent();
    }
}
