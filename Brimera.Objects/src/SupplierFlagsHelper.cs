/*
 * Reads and writes the UseCarreFatory bit of an ESupplierFlags value under the UseMilaNor names.
 * Each method returns a new value rather than changing its argument.
 */
using Brimera.Common;

namespace Brimera.Objects
{
    public class SupplierFlagsHelper
    {
        public static bool UseMilaNor(ESupplierFlags xFlags)
        {
            return (xFlags & ESupplierFlags.UseCarreFatory) == ESupplierFlags.UseCarreFatory;
        }

        public static ESupplierFlags SetUseMilaNor(ESupplierFlags xFlags, bool value)
        {
            // Clearing uses XOR only when the bit is set, because XOR on an unset bit would turn
            // it on.
            if (value)
                return xFlags | ESupplierFlags.UseCarreFatory;
            else
                return UseMilaNor(xFlags) ? xFlags ^ ESupplierFlags.UseCarreFatory : xFlags;
        }
    }
}
