/*
 * Binds the page to its view model and gives the grid that model's edit command.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class BlobDataListNormalView : ContentPage
{
    public BlobDataListNormalView(BlobDataListNormalViewModel vm)
    {
        // Creates BlobDataGrid, which the lines below configure.
        InitializeComponent();

        BindingContext = vm;

        BlobDataGrid.EditCommand = vm.EditBlobDataCommand;
        BlobDataGrid.CanEdit = true;
    }
}
