/*
 * A ticket line by category and rate; Allocate sums base plus tax per rate.
 */
namespace Brimera.Fiscal
{
    public sealed class GcrLine
    {
        public GcrCategory Category;
        public decimal RatePercent;
        public decimal BaseAmount;
        public decimal TaxAmount;
    }
}
