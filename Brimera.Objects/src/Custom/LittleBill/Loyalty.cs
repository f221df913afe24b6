/*
 * Loyalty state: a user id, an integer points count and offers.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.LittleBill;

public class Loyalty
{
    public string UserId { get; set; }
    public int Points { get; set; }
    public IEnumerable<Offer> Offers { get; set; }
}
