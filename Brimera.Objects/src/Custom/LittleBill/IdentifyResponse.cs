/*
 * Identify result: a customer, a new-client flag, loyalty data and an untyped coupon list.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.LittleBill;

public class IdentifyResponse
{
    public Customer Client { get; set; }
    public bool IsNewClient { get; set; }
    public Loyalty Loyalty { get; set; }
    public List<object> Coupons { get; set; }
}
