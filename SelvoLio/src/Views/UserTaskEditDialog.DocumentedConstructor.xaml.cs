using SelvoLio.ViewModels;
using Brimera.SuperApp;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// View de création/édition d'une <see cref="Brimera.Objects.UserTask"/>.
/// </summary>
public partial class UserTaskEditDialog : ContentPage
{
    /// <summary>
    /// InitializeComponent builds the XAML-declared controls, so named elements stay null until it
    /// has run.
    /// </summary>
    public UserTaskEditDialog()
    {
        InitializeComponent();
    }
}
