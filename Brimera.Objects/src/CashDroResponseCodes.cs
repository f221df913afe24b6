/*
 * Numeric response codes, where 1 means success and the others are negative. One further code is
 * stored as a string.
 */
namespace Brimera.Objects
{
    public class CashDroResponseCodes
    {
        public const int Ok = 1;
        public const int AuthFailed = -1;
        public const int OperationNotFound = -2;
        public const int WrongAmount = -3;
        public const int Unauthorized = -4;
        public const string InvalidParameters = "-99";
    }
}
