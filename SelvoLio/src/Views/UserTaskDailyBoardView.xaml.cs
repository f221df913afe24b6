using SelvoLio.ViewModels;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// The view the daily board view.
/// </summary>

public partial class UserTaskDailyBoardView : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the UserTaskDailyBoardView class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public UserTaskDailyBoardView(UserTaskDailyBoardViewModel viewModel)
    {
        this.InitializeComponent();
        // Binding is set before Loaded is called, so property changes raised while the view model
        // loads its data reach the page's bindings.
        this.BindingContext = viewModel;
        // Loading starts as soon as the page is constructed, before it appears on screen.
        viewModel.Loaded();
    }
}
