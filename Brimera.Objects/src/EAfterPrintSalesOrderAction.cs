/*
 * Actions after a sales order is printed, numbered 0 to 3.
 */
namespace Brimera.Objects 
{
    public enum EAfterPrintSalesOrderAction
    {
        Nothing = 0,
        CashIn = 1,  
        Quit = 2,
        OnHold = 3,
    }
}
