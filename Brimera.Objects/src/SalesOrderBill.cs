/*
 * Serializable bill record for a sales order, holding totals, bill and receipt numbers, and a
 * snapshot of customer name and address fields. It inherits BaseObject, and six properties call
 * NotifyPropertyChanged only when their value really changes. The identifiers, dates and customer
 * fields are plain auto-properties that raise no notification. The static CustomerNameOf helper
 * builds a display name from person data and needs no bill instance.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderBill : BaseObject
    {
        /// <summary>
        /// Backing fields for the six notifying properties; assigning them directly skips the
        /// change notification.
        /// </summary>
        private string _CreatePosMachineName;
        private string _CreateUserLogin;
        private decimal _TotalValue;
        private decimal _TotalValueTaxExcluding;
        private string _BillNumber;
        private string _ReceiptNumber;


        public SalesOrderBill()
        {
        }

        /// <summary>
        /// Returns the login when there is no person, "lastName firstName" trimmed for a
        /// non-society person, and lastName alone for a society. Example: lastName "Doe" with a
        /// null firstName for a non-society gives "Doe " and then "Doe" after the trim; hasPerson
        /// false returns the login even when names are given.
        /// </summary>
        public static string CustomerNameOf(bool hasPerson, bool isSociety, string lastName, string firstName, string login)
        {
            if (!hasPerson)
                return login;
            else if (!isSociety)
                return (lastName + " " + firstName).Trim();
            else
                return lastName;
        }

        [DataMember]
        public Guid SalesOrderBillId { get; set; }
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Nullable, so a bill may carry no due date.
        /// </summary>
        [DataMember]
        public DateTime? DueDate { get; set; }
        [DataMember]
        public string CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            // The inequality check stops a repeated assignment of the same value from raising a
            // notification; string != compares by value.
            set { if (_CreatePosMachineName != value) { _CreatePosMachineName = value; NotifyPropertyChanged("CreatePosMachineName"); } }
        }
        [DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set { if (_CreateUserLogin != value) { _CreateUserLogin = value; NotifyPropertyChanged("CreateUserLogin"); } }
        }
        [DataMember]
        public decimal TotalValue
        {
            get { return _TotalValue; }
            set { if (_TotalValue != value) { _TotalValue = value; NotifyPropertyChanged("TotalValue"); } }
        }
        [DataMember]
        public decimal TotalValueTaxExcluding
        {
            get { return _TotalValueTaxExcluding; }
            set { if (_TotalValueTaxExcluding != value) { _TotalValueTaxExcluding = value; NotifyPropertyChanged("TotalValueTaxExcluding"); } }
        }
        [DataMember]
        public string BillNumber
        {
            get { return _BillNumber; }
            set { if (_BillNumber != value) { _BillNumber = value; NotifyPropertyChanged("BillNumber"); } }
        }
        [DataMember]
        public string ReceiptNumber
        {
            get { return _ReceiptNumber; }
            set { if (_ReceiptNumber != value) { _ReceiptNumber = value; NotifyPropertyChanged("ReceiptNumber"); } }
        }
        [DataMember]
        public string CustomerName { get; set; }
        [DataMember]
        public string CustomerContactName { get; set; }
        [DataMember]
        public string CustomerAddressLine1 { get; set; }
        [DataMember]
        public string CustomerAddressLine2 { get; set; }
        [DataMember]
        public string CustomerPostalCode { get; set; }
        [DataMember]
        public string CustomerCity { get; set; }
        [DataMember]
        public string CustomerCountry { get; set; }
        [DataMember]
        public string CustomerAltId1 { get; set; }
        [DataMember]
        public string CustomerAltId2 { get; set; }
        [DataMember]
        public string CustomerAltId3 { get; set; }
    }
}
