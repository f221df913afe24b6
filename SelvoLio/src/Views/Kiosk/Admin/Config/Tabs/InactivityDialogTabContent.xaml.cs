/*
 * A scrolling view whose content is built from its paired XAML markup.
 */
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class InactivityDialogTabContent : ScrollView
{
    public InactivityDialogTabContent()
    {
        // Skipping this call leaves the view empty.
        InitializeComponent();
    }
}
