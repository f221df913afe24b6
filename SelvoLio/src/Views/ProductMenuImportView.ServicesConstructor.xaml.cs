/*
 * Constructs the product menu import page from injected view model, dialog and input services,
 * then builds its XAML-declared controls.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class ProductMenuImportView : ContentPage
{
    public ProductMenuImportView(
        ProductMenuImportViewModel viewModel,
        IDialogService dialog,
        IInputContentService inputContent,
        IInputNumericService inputNumeric)
    {
        // Must run before any named XAML element is used.
        InitializeComponent();
    }
}
