/*
 * Request shapes for customer option operations. The cancel and restore requests add nothing to
 * CloseCustomerOptionRequest, so all three carry the same option id, comment, user login and
 * machine name and differ only by type. FidPointOperationRequest instead carries one
 * FidelityProgramDataItem to add.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CancelCustomerOptionRequest : CloseCustomerOptionRequest
    {
    }

    [DataContract]
    public class RestoreCustomerOptionRequest : CloseCustomerOptionRequest
    {
    }

    [DataContract]
    public class FidPointOperationRequest
    {
        [DataMember]
        public Guid CustomerOptionId { get; set; }
        [DataMember]
        public FidelityProgramDataItem? FidelityProgramDataItemToAdd { get; set; }
        [DataMember]
        public string? UserLogin { get; set; }
        [DataMember]
        public string? PosMachineName { get; set; }
    }

    [DataContract]
    public class CloseCustomerOptionRequest
    {
        [DataMember]
        public Guid CustomerOptionId { get; set; }
        [DataMember]
        public string? CustomerOptionComment { get; set; }
        [DataMember]
        public string? UserLogin { get; set; }
        [DataMember]
        public string? PosMachineName { get; set; }
    }
}
