/*
 * Links a supplier to one address and its type, and GetUniqueId forms a composite key from those
 * three values.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierAddress : BaseObject
    {
        public static readonly string FilePrefix = "SPRA";

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public Guid AddressId { get; set; }

        [DataMember]
        public string AddressTypeId { get; set; }

        [DataMember]
        public Guid SupplierId { get; set; }

        /// <summary>
        /// Joins SupplierId, AddressId and AddressTypeId with commas. A null AddressTypeId leaves a
        /// trailing comma.
        /// </summary>
        public string GetUniqueId()
        {
            return string.Format("{0},{1},{2}",this.SupplierId, this.AddressId, this.AddressTypeId);
        }
    }
}
