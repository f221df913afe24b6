using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Order claim on the shared split fixture for one workstation.
    /// </summary>
    [DataContract]
    public class CreateOrUpdateSplitRequest
    {
        /// <summary>
        /// Claim to create or update.
        /// </summary>
        [DataMember]
        public DbSplit DbSplit { get; set; }

        /// <summary>
        /// Indicates whether the update must refresh the modification date.
        /// </summary>
        [DataMember]
        public bool UpdateModifiedDate { get; set; }
    }
}
