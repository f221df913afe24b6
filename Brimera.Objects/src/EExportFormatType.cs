/*
 * Data-contract export formats: CSV is 0 and the default value, XLS is 1 and TXT is 2.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "ExportFormatType")]
public enum EExportFormatType
{
    [EnumMember]
    CSV,
    [EnumMember]
    XLS,
    [EnumMember]
    TXT
}
