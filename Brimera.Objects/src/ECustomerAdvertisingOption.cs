/*
 * Advertising opt-in flags: Sms is 1 and Mail is 2, so both together give 3.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[Flags]
public enum ECustomerAdvertisingOption
{
    [EnumMember]
    None,
    [EnumMember]
    Sms = 1,
    [EnumMember]
    Mail = 2,
}
