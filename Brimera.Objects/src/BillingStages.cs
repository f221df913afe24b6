/*
 * String codes for the billing stages: None, Engaged, Blocked and Billed.
 */
namespace Brimera.Objects
{
    public static class BillingStages
    {
        public const string None = "None";
        public const string Engaged = "Engaged";
        public const string Blocked = "Blocked";
        public const string Billed = "Billed";
    }
}
