/*
 * Carries one customer's record as a flat data contract: identity, login and e-mails, names,
 * phones, primary address, flags, alternate ids and account figures, plus a Status member in a
 * separate region. Every property is a plain auto-property marked [DataMember], so the type holds
 * no logic. Its member names and types are its serialized shape: renaming or retyping one changes
 * what other serialized copies can match.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    /// <summary>
    /// [DataContract] makes serialization opt-in, so a new property stays out of the contract
    /// unless it also gets [DataMember].
    /// </summary>
    [DataContract]
    public class CustomerLine
    {

        /// <summary>
        /// DataContractSerializer does not run constructors when it deserializes, so any setup
        /// added here would not apply to objects read from a stream.
        /// </summary>
        public CustomerLine()
        {
        }

        #region Retail

        /// <summary>
        /// Nullable, so "no id" is null here rather than Guid.Empty; readers must handle both.
        /// </summary>
        [DataMember]
        public System.Guid? CustomerId
        {
            get;
            set;
        }

        [DataMember]
        public string AccountNumber
        {
            get;
            set;
        }

        [DataMember]
        public string Login
        {
            get;
            set;
        }

        [DataMember]
        public string Email1
        {
            get;
            set;
        }

        [DataMember]
        public string Email2
        {
            get;
            set;
        }

        [DataMember]
        public string FirstName
        {
            get;
            set;
        }

        [DataMember]
        public string LastName
        {
            get;
            set;
        }

        [DataMember]
        public string Gender
        {
            get;
            set;
        }

        /// <summary>
        /// CreateDate and BirthDate are non-nullable, so an unset value reads as DateTime.MinValue,
        /// unlike LastVisitDate, which can be null.
        /// </summary>
        [DataMember]
        public System.DateTime CreateDate
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime BirthDate
        {
            get;
            set;
        }

        [DataMember]
        public string Phone1
        {
            get;
            set;
        }

        [DataMember]
        public string Phone2
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryAddressLine1
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryAddressAdditionalInfo
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryAddressCity
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryAddressZipCode
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryAddressCountry
        {
            get;
            set;
        }

        [DataMember]
        public bool IsActive
        {
            get;
            set;
        }

        [DataMember]
        public bool IsSociety
        {
            get;
            set;
        }

        [DataMember]
        public string AltId1
        {
            get;
            set;
        }

        [DataMember]
        public string AltId2
        {
            get;
            set;
        }

        [DataMember]
        public string AltId3
        {
            get;
            set;
        }

        /// <summary>
        /// AccountBalance and AccountFidelityPoints are non-nullable and read as 0 when unset.
        /// VisitCount and AllTotalDue are nullable, so only those two can tell 0 apart from "no
        /// value".
        /// </summary>
        [DataMember]
        public decimal AccountBalance
        {
            get;
            set;
        }

        [DataMember]
        public int? VisitCount
        {
            get;
            set;
        }

        [DataMember]
        public decimal AccountFidelityPoints
        {
            get;
            set;
        }

        [DataMember]
        public decimal? AllTotalDue
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime? LastVisitDate
        {
            get;
            set;
        }

        [DataMember]
        public int? AdvertisingOption
        {
            get;
            set;
        }

        [DataMember]
        public string Rewards
        {
            get;
            set;
        }

        #endregion Retail

        #region CDrive

        /// <summary>
        /// A bare int with no enum shown, and 0 when unset.
        /// </summary>
        [DataMember]
        public int Status
        {
            get;
            set;
        }

        #endregion
    }
}
