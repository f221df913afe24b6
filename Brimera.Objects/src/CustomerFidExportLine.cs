/*
 * Holds one export row with a customer's account number, login and two FidValue amounts. Each
 * setter calls NotifyPropertyChanged only when the value actually changes. CustomerId has no
 * DataMember, so it is not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerFidExportLine : BaseObject
    {
        private string _AccountNumber;
        [DataMember()]
        public string AccountNumber
        {
            get { return _AccountNumber; }
            set
            {
                if (this._AccountNumber != value)
                {
                    this._AccountNumber = value;
                    this.NotifyPropertyChanged("AccountNumber");
                }
            }
        }
        private string _Login;
        [DataMember()]
        public string Login
        {
            get { return _Login; }
            set
            {
                if (this._Login != value)
                {
                    this._Login = value;
                    this.NotifyPropertyChanged("Login");
                }
            }
        }
        private decimal _FidValue11;
        [DataMember()]
        public decimal FidValue11
        {
            get { return _FidValue11; }
            set
            {
                // Decimal != compares numeric value, not scale. Setting 1.00 over 1.0 is therefore
                // skipped: nothing is notified and 1.0 stays stored.
                if (this._FidValue11 != value)
                {
                    this._FidValue11 = value;
                    this.NotifyPropertyChanged("FidValue11");
                }
            }
        }
        private decimal _FidValue2;
        [DataMember()]
        public decimal FidValue2
        {
            get { return _FidValue2; }
            set
            {
                if (this._FidValue2 != value)
                {
                    this._FidValue2 = value;
                    this.NotifyPropertyChanged("FidValue2");
                }
            }
        }
        /// <summary>
        /// Plain auto-property outside the data contract, so it is not serialized and not notified.
        /// </summary>
        public Guid CustomerId { get; set; }
    }
}
