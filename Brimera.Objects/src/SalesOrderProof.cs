/*
 * Holds one sales-order proof record for DataContract serialization: ids, creation date, machine
 * and user, quantity, subtotal, totals, number, value lines and a payment label. Most setters
 * raise a change notification through BaseObject only when the new value differs.
 * SalesOrderProofId, SalesOrderId, CreateDate and xModifiedDate are auto-properties that never
 * notify.
 */
using Brimera.Objects;
using Brimera.Objects.Extensions;

using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using Newtonsoft.Json.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderProof : BaseObject
    {
        /// <summary>
        /// Leaves every property at its default: empty Guids, DateTime.MinValue, zero counts, and
        /// null strings, arrays and totals.
        /// </summary>
        public SalesOrderProof()
        {
        }

        #region Properties

        [DataMember]
        public Guid SalesOrderProofId { get; set; }

        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // String != compares values, so assigning an equal but separate string raises no
                // notification.
                if (_Name != value)
                {
                    // The notification passes the property's name as a literal string, so renaming
                    // a property means changing that string too.
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private int _PrintCount;
        [DataMember]
        public int PrintCount
        {
            get { return _PrintCount; }
            set
            {
                if (_PrintCount != value)
                {
                    _PrintCount = value;
                    NotifyPropertyChanged("PrintCount");
                }
            }
        }

        private string _CreatePosMachineName;
        [DataMember]
        public string CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            set
            {
                if (_CreatePosMachineName != value)
                {
                    _CreatePosMachineName = value;
                    NotifyPropertyChanged("CreatePosMachineName");
                }
            }
        }

        private string _CreateUserLogin;
        [DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged("CreateUserLogin");
                }
            }
        }

        private int _Qty;
        [DataMember]
        public int Qty
        {
            get { return _Qty; }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged("Qty");
                }
            }
        }

        private decimal _SubTotal;
        [DataMember]
        public decimal SubTotal
        {
            get { return _SubTotal; }
            set
            {
                // Decimal equality ignores trailing zeros. Changing 1.0m to 1.00m raises no
                // notification and keeps the old stored value.
                if (_SubTotal != value)
                {
                    _SubTotal = value;
                    NotifyPropertyChanged("SubTotal");
                }
            }
        }

        /// <summary>
        /// An auto-property like the ids, so updating it raises no change notification.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        private string _SalesOrderProofNumber;
        [DataMember]
        public string SalesOrderProofNumber
        {
            get { return _SalesOrderProofNumber; }
            set
            {
                if (_SalesOrderProofNumber != value)
                {
                    _SalesOrderProofNumber = value;
                    NotifyPropertyChanged("SalesOrderProofNumber");
                }
            }
        }

        private SalesOrderProofValue[] _SalesOrderProofValues;
        [DataMember]
        public SalesOrderProofValue[] SalesOrderProofValues
        {
            get { return _SalesOrderProofValues; }
            set
            {
                // Arrays compare by reference. Replacing elements inside the same array raises no
                // notification; only assigning a different array instance does.
                if (_SalesOrderProofValues != value)
                {
                    _SalesOrderProofValues = value;
                    NotifyPropertyChanged("SalesOrderProofValues");
                }
            }
        }

        private decimal? _TotalValue;
        [DataMember]
        public decimal? TotalValue
        {
            get { return _TotalValue; }
            set
            {
                // Nullable comparison treats null and 0 as different, so moving from null to 0
                // notifies, while two equal values do not.
                if (_TotalValue != value)
                {
                    _TotalValue = value;
                    NotifyPropertyChanged("TotalValue");
                }
            }
        }

        private decimal? _TotalValueTaxExcluding;
        [DataMember]
        public decimal? TotalValueTaxExcluding
        {
            get { return _TotalValueTaxExcluding; }
            set
            {
                if (_TotalValueTaxExcluding != value)
                {
                    _TotalValueTaxExcluding = value;
                    NotifyPropertyChanged("TotalValueTaxExcluding");
                }
            }
        }

        /// <summary>
        /// Static and without DataMember, so it is shared by all instances and never part of the
        /// serialized proof.
        /// </summary>
        static public readonly string FilePrefix = "PF__";

        string _PaymentLabel;
        [DataMember]
        public string PaymentLabel
        {
            get { return _PaymentLabel; }
            set
            {
                if (_PaymentLabel != value)
                {
                    _PaymentLabel = value;
                    NotifyPropertyChanged("PaymentLabel");
                }
            }
        }

        #endregion 
    }
}
