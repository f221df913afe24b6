/*
 * Holds one flat row of customer export data: identity, contact, primary address, description and
 * active flag. AccountNumber, Login, Email1, Email2 and IsActive keep backing fields and call
 * NotifyPropertyChanged only when the new value differs. The remaining properties are
 * auto-properties and raise no change notification.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerExportLine : BaseObject
    {
        /// <summary>
        /// Auto-property, so changes to it are not notified.
        /// </summary>
        [DataMember()]
        public DateTime CreateDate { get; set; }
        private string _AccountNumber;
        [DataMember()]
        public string AccountNumber
        {
            get
            {
                return _AccountNumber;
            }
            set
            {
                // String != compares values, so assigning an equal string causes no notification.
                if (this._AccountNumber != value)
                {
                    this._AccountNumber = value;
                    // The name is passed as a literal, so renaming the property also means
                    // updating this string.
                    this.NotifyPropertyChanged("AccountNumber");
                }
            }
        }
        private string _Login;
        [DataMember()]
        public string Login
        {
            get
            {
                return _Login;
            }
            set
            {
                if (this._Login != value)
                {
                    this._Login = value;
                    this.NotifyPropertyChanged("Login");
                }
            }
        }
        private string _Email1;
        [DataMember()]
        public string Email1
        {
            get
            {
                return _Email1;
            }
            set
            {
                if (this._Email1 != value)
                {
                    this._Email1 = value;
                    this.NotifyPropertyChanged("Email1");
                }
            }
        }
        private string _Email2;
        [DataMember()]
        public string Email2
        {
            get
            {
                return _Email2;
            }
            set
            {
                if (this._Email2 != value)
                {
                    this._Email2 = value;
                    this.NotifyPropertyChanged("Email2");
                }
            }
        }
        /// <summary>
        /// This and the following contact and address properties are auto-properties and do not
        /// call NotifyPropertyChanged.
        /// </summary>
        [DataMember()]
        public string FirstName { get; set; }
        [DataMember()]
        public string LastName { get; set; }
        [DataMember()]
        public string Gender { get; set; }
        [DataMember()]
        public string Phone1 { get; set; }
        [DataMember()]
        public string Phone2 { get; set; }
        [DataMember()]
        public string PrimaryAddressLine1 { get; set; }
        [DataMember()]
        public string PrimaryAddressAdditionalInfo { get; set; }
        [DataMember()]
        public string PrimaryAddressCity { get; set; }
        [DataMember()]
        public string PrimaryAddressPostalCode { get; set; }
        [DataMember()]
        public string Description { get; set; }
        /// <summary>
        /// Defaults to false until it is set.
        /// </summary>
        private bool _IsActive;
        [DataMember()]
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (this._IsActive != value)
                {
                    this._IsActive = value;
                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }
    }
}
