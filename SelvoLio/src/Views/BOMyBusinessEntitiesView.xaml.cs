/*
 * A content page whose only code builds its XAML-declared layout when constructed.
 */
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoLio.Services;
using SelvoLio;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class BOMyBusinessEntitiesView : ContentPage
{
    public BOMyBusinessEntitiesView()
    {
        // Without this generated call, the page's XAML controls are never created.
        InitializeComponent();
    }
}
