/*
 * Groups three named two-character status codes as compile-time string constants, with no
 * behaviour.
 */
namespace Brimera.Peripherics.Tpe
{
    public class ConcertV3AEStatus
    {
        public const string OperationNonEffectuee = "01";

        public const string OperationEffectuee = "10";

        public const string RequetePriseEnCompte = "11";
    }
}
