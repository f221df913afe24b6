/*
 * Which price a supplier order uses: the vendor's (0, the default) or the document's.
 */
namespace Brimera.Objects;

public enum ESupplierOrderPriceOption
{
    VendorPrice = 0,
    DocumentPrice = 1
}
