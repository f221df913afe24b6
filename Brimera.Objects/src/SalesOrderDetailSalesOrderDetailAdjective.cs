/*
 * Holds only an adjective name, given through the constructor and changeable afterwards.
 */
namespace Brimera.Objects
{
    public class SalesOrderDetailSalesOrderDetailAdjective
    {
        public SalesOrderDetailSalesOrderDetailAdjective(string name)
        {
            this.Name = name;
        }
        public string Name { get; set; }
    }
}
