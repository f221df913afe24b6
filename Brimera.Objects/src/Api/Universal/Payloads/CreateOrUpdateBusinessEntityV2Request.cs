using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Catalog business entity save request from the register.
    /// </summary>
    [DataContract]
    public class CreateOrUpdateBusinessEntityV2Request
    {
        /// <summary>
        /// Entity to save.
        /// </summary>
        [DataMember]
        public BusinessEntity BusinessEntityObject { get; set; }

        /// <summary>
        /// Indicates if the owner (WorkingFileId) was changed.
        /// </summary>
        [DataMember]
        public bool IsOwnerChanged { get; set; }

        /// <summary>
        /// Name of the PosMachine performing the operation.
        /// </summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>
        /// Login of the user performing the operation.
        /// </summary>
        [DataMember]
        public string UserLogin { get; set; }
    }
}
