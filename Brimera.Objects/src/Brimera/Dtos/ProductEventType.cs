/*
 * Product event kinds numbered 0 to 3; Stock, at 3, is not a single bit.
 */
namespace Brimera.Dtos
{
    public enum ProductEventType
    {
        Unknow = 0,
        Price = 1,            // 0000 0001
        Availability = 2,     // 0000 0010
        Stock = 3
    }
}
