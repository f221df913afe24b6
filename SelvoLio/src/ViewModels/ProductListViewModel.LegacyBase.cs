/*
 * Concrete product list view model whose configuration step only delegates to its base.
 */
namespace SelvoLio.ViewModels;

public partial class ProductListViewModel : AbstractProductListViewModel
{

    #region actions

    protected override void OnConfiguration()
    {
        base.OnConfiguration();
    }


    #endregion
}
