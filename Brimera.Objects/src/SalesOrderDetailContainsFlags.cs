/*
 * Two independent bit values, 0x10 and 0x100, lying outside the bits of both type-flag masks.
 */
namespace Brimera.Objects
{
    public class SalesOrderDetailContainsFlags
    {
        public const int ContainsAdjectives = 0x10;
        public const int ContainsDetails = 0x100;
    }
}
