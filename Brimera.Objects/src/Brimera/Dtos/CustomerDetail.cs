/*
 * Fuller data contract for one customer. It repeats every Customer field except SessionTotalDue
 * and ExtraI1. It adds two credential strings, a visit count, fidelity points and an all-time
 * total due. It also adds an advertising option, a rewards text, an integer status and an array of
 * CustomerOption entries. Like Customer, it holds no logic, and all its members are serialized
 * auto-properties.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class CustomerDetail {

        public CustomerDetail() {

        }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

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
        /// Non-nullable dates, so an unset CreateDate or BirthDate serializes as DateTime.MinValue.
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

        [DataMember]
        public decimal AccountBalance { get; set; }

        /// <summary>
        /// VisitCount is nullable, so zero visits and an unknown count are distinct values.
        /// </summary>
        [DataMember]
        public int? VisitCount { get; set; }

        /// <summary>
        /// Fidelity points are decimal rather than int, so fractional point amounts can be carried.
        /// </summary>
        [DataMember]
        public decimal AccountFidelityPoints { get; set; }

        [DataMember]
        public decimal? AllTotalDue { get; set; }

        [DataMember]
        public DateTime? LastVisitDate { get; set; }

        [DataMember]
        public int? AdvertisingOption { get; set; }

        [DataMember]
        public string Rewards { get; set; }

        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// The array reference is null unless set, so code reading the options must handle null as
        /// well as an empty array.
        /// </summary>
        [DataMember]
        public CustomerOption[] CustomerOptions { get; set; }
    }
}
