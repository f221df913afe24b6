/*
 * A memberless type: an instance carries no data, so only its type can tell it apart.
 */
namespace Brimera.Objects
{
    public class SalesOrderSeparator
    {
        public SalesOrderSeparator()
        {
        }
    }
}
