/*
 * Kind of stock report. None is 6, so the default value 0 is Inventory.
 */
namespace Brimera.Objects;

public enum EStockReportType
{
    Inventory = 0,
    ProductionOrder = 1,
    SupplierOrder = 2,
    RefillOrder = 3,
    LastInventory = 4,
    LastLastInventory = 5,
    None = 6
}
