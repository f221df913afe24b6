/*
 * Data contract for a customer: identity and login, contact fields, a primary postal address split
 * into five strings, and two status flags. It also carries three alternate identifiers, monetary
 * figures and a last visit date. Every property is a plain auto-property tagged [DataMember], so
 * each one takes part in data-contract serialization and none runs any logic. It omits the
 * credential, loyalty and option fields that CustomerDetail adds.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class Customer {

        public Customer() {

        }

        /// <summary>
        /// Nullable, so a customer can be serialized with no identifier at all rather than
        /// Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Email1 { get; set; }

        [DataMember]
        public string Email2 { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Gender { get; set; }

        /// <summary>
        /// CreateDate and BirthDate are not nullable, so an unset value goes out as
        /// DateTime.MinValue rather than being absent.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public DateTime BirthDate { get; set; }

        [DataMember]
        public string Phone1 { get; set; }

        [DataMember]
        public string Phone2 { get; set; }

        [DataMember]
        public string PrimaryAddressLine1 { get; set; }

        [DataMember]
        public string PrimaryAddressAdditionalInfo { get; set; }

        [DataMember]
        public string PrimaryAddressCity { get; set; }

        [DataMember]
        public string PrimaryAddressZipCode { get; set; }

        [DataMember]
        public string PrimaryAddressCountry { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsSociety { get; set; }

        [DataMember]
        public string AltId1 { get; set; }

        [DataMember]
        public string AltId2 { get; set; }

        [DataMember]
        public string AltId3 { get; set; }

        /// <summary>
        /// AccountBalance always has a number, zero by default. SessionTotalDue is nullable, so it
        /// can be missing altogether.
        /// </summary>
        [DataMember]
        public decimal AccountBalance { get; set; }

        [DataMember]
        public decimal? SessionTotalDue { get; set; }

        [DataMember]
        public DateTime? LastVisitDate { get; set; }

        [DataMember]
        public int? ExtraI1 { get; set; }
    }
}
