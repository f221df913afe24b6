/*
 * Bit flags on a user; bit 1 marks eligibility for sales commission.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "EUserFlags")]
    [System.Flags]
    public enum EUserFlags : int
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        EligibleForSalesCommission = 1,
    }
}
