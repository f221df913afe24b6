/*
 * Data-contract actions on a customer option, numbered 0 (Nothing) to 5 (Show); Nothing is the
 * default value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CustomerOptionAction")]
public enum ECustomerOptionAction
{
    [EnumMember]
    Nothing,
    [EnumMember]
    Print,
    [EnumMember]
    Valid,
    [EnumMember]
    Cancel,
    [EnumMember]
    Closed,
    [EnumMember]
    Show
     
}
