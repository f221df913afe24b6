/*
 * Holds one cash-fund movement to submit: header fields plus a list of per-method items, as built
 * by CashFundGestures.Movement and OpeningTransaction. TotalValue is recomputed from the items on
 * every read and raises no notification itself, so code that edits items calls
 * NotifyTotalValueChanged to refresh bindings. ToStatusString flattens the items into a text
 * summary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects
{
    [DataContract]
    public class CashFundItemTransaction : BaseObject
    {
        public CashFundItemTransaction()
        {
            // Created here so that a new transaction can take items at once, as Movement's Add
            // calls and OpeningTransaction's collection initializer do.
            TransactionItems = new List<CashFundItemTransactionItem>();
        }

        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        private string _Category;
        [DataMember] public string Category { get { return _Category; } set { if (_Category != value) { _Category = value; NotifyPropertyChanged("Category"); } } }

        [DataMember]
        public string Type { get; set; }

        private System.DateTime _Date;
        [DataMember] public System.DateTime Date { get { return _Date; } set { if (_Date != value) { _Date = value; NotifyPropertyChanged("Date"); } } }

        /// <summary>
        /// The public setter can replace the constructor's list, including with null.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<CashFundItemTransactionItem> TransactionItems { get; set; }

        public decimal TotalValue
        {
            get
            {
                decimal returnValue;
                returnValue = 0;
                // A null list yields 0 here. Example: items 20.00 and 5.50 give 25.50.
                if (TransactionItems != null)
                {
                    foreach (CashFundItemTransactionItem item in TransactionItems)
                    {
                        returnValue += item.Value;
                    }
                }

                return returnValue;
            }
        }

        public void NotifyTotalValueChanged()
        {
            NotifyPropertyChanged("TotalValue");
        }

        //  Résumé de la transaction (convention 'type:valeur:commentaire|' par item,
        //  2 décimales exactes). Format d'API pour les plugins : sa forme fait partie du
        //  contrat.
        public string ToStatusString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (CashFundItemTransactionItem item in TransactionItems)
            {
                // Example: ESP, 12.5, comment "fond" gives "ESP:12.50:fond|". A null comment
                // leaves an empty field, and ToString without a culture uses the current culture's
                // decimal separator.
                builder.Append($"{item.ValueType}:{item.Value.ToString("0.00")}:{item.Comment}|");
            }
            return builder.ToString();
        }
    }
}
