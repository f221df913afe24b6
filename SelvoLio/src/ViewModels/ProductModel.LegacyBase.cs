/*
 * Exposes the product's attached flag on the model. It reads false and ignores writes when no
 * Product is set.
 */
namespace SelvoLio.ViewModels;

public partial class ProductModel
{
    #region Commands


    #endregion

    #region Getters/Setters

    public bool IsAttachedProduct
    {
        get => Product?.IsAttachedProduct == true;
        set
        {
            if (Product != null)
                Product.IsAttachedProduct = value;
        }
    }

    #endregion
}
