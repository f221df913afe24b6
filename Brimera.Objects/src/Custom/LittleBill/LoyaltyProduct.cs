/*
 * Product reference made of an id and a name.
 */
namespace Brimera.Objects.Custom.LittleBill;

public class LoyaltyProduct
{
    public string Id { get; set; }
    public string Name { get; set; }
}
