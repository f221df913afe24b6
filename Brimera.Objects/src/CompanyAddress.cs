/*
 * Links a company to an address under an address type, with a modification timestamp and a static
 * file prefix.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CompanyAddress : BaseObject
    {
        #region Properties
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        [DataMember]
        public Guid AddressId { get; set; }
        [DataMember]
        public string AddressTypeId { get; set; }
        [DataMember]
        public Guid CompanyId { get; set; }
        #endregion

        #region Methods
        public string GetUniqueId()
        {
            // Joins the company id, address id and type id with commas. A null AddressTypeId
            // leaves an empty last segment after the second comma.
            return string.Format("{0},{1},{2}", this.CompanyId, this.AddressId, this.AddressTypeId);
        }
        #endregion

        public static readonly string FilePrefix = "COAD";
    }
}
