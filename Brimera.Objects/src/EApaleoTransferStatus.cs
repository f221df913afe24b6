using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Only Failed is retryable; Refused and AlreadyPosted must not be resent.
    /// </summary>
    [DataContract]
    public enum EApaleoTransferStatus
    {
        /// <summary>Posted into the folio.</summary>
        [EnumMember]
        Posted,

        /// <summary>Re-upload: this exact move is already in the folio — nothing was sent.</summary>
        [EnumMember]
        AlreadyPosted,

        /// <summary>Deterministic refusal (4xx): credentials, perimeter, closed account, ... — do not retry.</summary>
        [EnumMember]
        Refused,

        /// <summary>Transient failure (5xx, transport): safe to retry later.</summary>
        [EnumMember]
        Failed,
        // Names the payment transfer screen gives to these outcomes.
        Success = Posted,
        AlreadyDone = AlreadyPosted,
        Rejected = Refused,
    }
}
