/*
 * Integer codes 0 and 1 for the AFacturer and Facturee billing statuses.
 */
namespace Brimera.Objects
{
    public static class BillingStatuses
    {
        public const int AFacturer = 0;
        public const int Facturee = 1;
    }
}
