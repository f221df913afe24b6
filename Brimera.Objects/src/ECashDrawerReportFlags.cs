/*
 * Data-contract cash drawer report flags: IsPmsOK is 1 and IsCashFundInitOK is 2, so both together
 * give 3.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CashDrawerReportFlags")]
[Flags]
public enum ECashDrawerReportFlags
{
    [EnumMember]
    None,
    [EnumMember]
    IsPmsOK = 1,
    [EnumMember]
    IsCashFundInitOK = 2,
}
