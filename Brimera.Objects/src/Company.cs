/*
 * Data contract for a company record: an id, a modification timestamp, phone, fax and email
 * fields, three alternate ids, a code, two web sites and free-form extra info, plus a static file
 * prefix. Name through AltId3 notify on change via BaseObject. CompanyId, xModifiedDate,
 * BrimeraCode, WebSite1, WebSite2 and AdditionalInfo are plain auto-properties that raise no
 * notification.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class Company : BaseObject
    {
        #region Members

        /// <summary>
        /// Backing fields start null, so an unset contact field reads as null rather than empty.
        /// </summary>
        private string _Name;
        private string _Phone;
        private string _Mobile;
        private string _Fax1;
        private string _Fax2;
        private string _Email1;
        private string _Email2;
        private string _AltId1;
        private string _AltId2;
        private string _AltId3;

        #endregion

        #region Properties

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// Assigning the value already held is ignored, so rebinding the same text does not fire
        /// PropertyChanged.
        /// </summary>
        [DataMember]
        public string Name { get => _Name; set { if (_Name != value) { _Name = value; NotifyPropertyChanged(nameof(Name)); } } }

        [DataMember]
        public string Phone { get => _Phone; set { if (_Phone != value) { _Phone = value; NotifyPropertyChanged(nameof(Phone)); } } }

        [DataMember]
        public string Mobile { get => _Mobile; set { if (_Mobile != value) { _Mobile = value; NotifyPropertyChanged(nameof(Mobile)); } } }

        [DataMember]
        public string Fax1 { get => _Fax1; set { if (_Fax1 != value) { _Fax1 = value; NotifyPropertyChanged(nameof(Fax1)); } } }

        [DataMember]
        public string Fax2 { get => _Fax2; set { if (_Fax2 != value) { _Fax2 = value; NotifyPropertyChanged(nameof(Fax2)); } } }

        [DataMember]
        public string Email1 { get => _Email1; set { if (_Email1 != value) { _Email1 = value; NotifyPropertyChanged(nameof(Email1)); } } }

        [DataMember]
        public string Email2 { get => _Email2; set { if (_Email2 != value) { _Email2 = value; NotifyPropertyChanged(nameof(Email2)); } } }

        [DataMember]
        public string AltId1 { get => _AltId1; set { if (_AltId1 != value) { _AltId1 = value; NotifyPropertyChanged(nameof(AltId1)); } } }

        [DataMember]
        public string AltId2 { get => _AltId2; set { if (_AltId2 != value) { _AltId2 = value; NotifyPropertyChanged(nameof(AltId2)); } } }

        [DataMember]
        public string AltId3 { get => _AltId3; set { if (_AltId3 != value) { _AltId3 = value; NotifyPropertyChanged(nameof(AltId3)); } } }

        /// <summary>
        /// As an auto-property, this value changes without any notification, so a view bound to it
        /// will not refresh by itself.
        /// </summary>
        [DataMember]
        public string BrimeraCode { get; set; }

        [DataMember]
        public string WebSite1 { get; set; }

        [DataMember]
        public string WebSite2 { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// The prefix is static and carries no DataMember, so it is never part of the serialized
        /// contract.
        /// </summary>
        public static readonly string FilePrefix = "CO__";
        #endregion
    }
}
