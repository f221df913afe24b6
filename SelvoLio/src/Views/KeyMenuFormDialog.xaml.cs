using Brimera.Common;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.Logging;
using Brimera.Objects;
using Brimera.Objects.Services;
namespace SelvoLio.Views;

/// <summary>
/// Page which holds all the keys menu forms dialogs.
/// </summary>
public partial class KeyMenuFormDialog : ContentPage
{
    /// <summary>
    /// Takes no parameters; the XAML binds to KeyMenuFormDialogModel, so the binding context must
    /// be set elsewhere before the menu shows any actions.
    /// </summary>
    public KeyMenuFormDialog()
    {
        InitializeComponent();
    }
}
