/*
 * Data-contract cash drawer report print types with explicit numbers; 4, 9 to 31 and 34 name no
 * member.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CashDrawerReportPrintType")]
public enum ECashDrawerReportPrintType
{
    /// <summary>
    /// Numbering starts at 1, so the type's default value 0 names no member.
    /// </summary>
    [EnumMember]
    X = 1,
    [EnumMember]
    Z,
    [EnumMember]
    XDashBoard,
    [EnumMember]
    Sales = 5,
    [EnumMember]
    SalesOrderPreparation,
    [EnumMember]
    MultiZ,
    [EnumMember]
    ZCustomer,
    [EnumMember]
    XMachine = 32,
    [EnumMember]
    ZMachine = 33,
    [EnumMember]
    ZFlash = 35
}
