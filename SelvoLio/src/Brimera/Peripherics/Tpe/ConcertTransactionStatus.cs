/*
 * Groups three named string status codes as compile-time constants.
 */
namespace Brimera.Peripherics.Tpe
{
    public class ConcertTransactionStatus
    {
        public const string OK = "0";

        public const string NOK = "7";

        public const string QUERYACK = "9";
    }
}
