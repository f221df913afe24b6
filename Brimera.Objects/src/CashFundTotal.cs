/*
 * Aggregates one payment method within a cash-drawer report: the initial, in, cash-in and out
 * amounts, plus the underlying CashFundItem records. Each amount is nullable and raises
 * PropertyChanged only when it changes. TotalValue is derived on every read from the four amounts,
 * without a notification of its own. GetFirstItemDate is internal to the assembly and scans the
 * records for a date.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashFundTotal : BaseObject
    {
        public CashFundTotal()
        {
            // Starts with an empty record list rather than null, though the public setter can
            // still replace it, which is why GetFirstItemDate checks for null.
            TransactionItems = new System.Collections.Generic.List<CashFundItem>();
        }

        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        private string _ValueType;
        [DataMember] public string ValueType { get { return _ValueType; } set { if (_ValueType != value) { _ValueType = value; NotifyPropertyChanged("ValueType"); } } }

        private decimal? _InitialValue;
        [DataMember] public decimal? InitialValue { get { return _InitialValue; } set { if (_InitialValue != value) { _InitialValue = value; NotifyPropertyChanged("InitialValue"); } } }

        private decimal? _CashInValue;
        [DataMember] public decimal? CashInValue { get { return _CashInValue; } set { if (_CashInValue != value) { _CashInValue = value; NotifyPropertyChanged("CashInValue"); } } }

        private decimal? _InValue;
        [DataMember] public decimal? InValue { get { return _InValue; } set { if (_InValue != value) { _InValue = value; NotifyPropertyChanged("InValue"); } } }

        private decimal? _OutValue;
        [DataMember] public decimal? OutValue { get { return _OutValue; } set { if (_OutValue != value) { _OutValue = value; NotifyPropertyChanged("OutValue"); } } }


        //  Total du moyen : initial + entrées + encaissements + sorties, les valeurs
        //  absentes comptant pour zéro.
        public decimal TotalValue
        {
            get
            {
                // OutValue is added as stored, not subtracted. Example: initial 100, in 50,
                // cash-in 30, out null gives 180.
                return InitialValue.GetValueOrDefault() + InValue.GetValueOrDefault() + CashInValue.GetValueOrDefault() + OutValue.GetValueOrDefault();
            }
        }

        [DataMember]
        public List<CashFundItem> TransactionItems { get; set; }

        //  Premiere date portee par les lignes du fond. Null si le fond ne porte aucune
        //  ligne — le client retombe alors sur la date de la session.
        internal DateTime? GetFirstItemDate()
        {
            // Returns the Date of the first record in list order, which is not necessarily the
            // earliest; a null or empty list gives null.
            if (TransactionItems != null)
            {
                foreach (CashFundItem transaction in TransactionItems)
                {
                    DateTime? date = transaction.Date;
                    if (date != null)
                    {
                        return date.Value;
                    }
                }
            }
            return null;
        }
    }
}
