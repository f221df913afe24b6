/*
 * Named count values, not bits: Set is zero and Default is one.
 */
namespace Brimera.Objects
{
    public class SalesOrderDetailCountFlags
    {
        public const int Default = 1;
        public const int Set = 0;
    }
}
