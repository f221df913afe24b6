/*
 * Accounting export types, serialized by data contract as AccountingExportType.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "AccountingExportType")]
    public enum EAccountingExportType
    {
        [EnumMember]
        Sales,
        [EnumMember]
        Cash,
    }
}
