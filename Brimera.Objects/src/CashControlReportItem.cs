/*
 * Builds one cash-drawer count section of a report. Fill sorts a flat list of
 * CashDrawerControlItem entries by their Type string into four single slots and one array of the
 * remaining non-account items. It can also rewrite those types into payment-type labels. Total
 * then sums the values the user entered, and the Is*Null flags report which slots Fill left empty.
 * So Fill must run before either of them is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashControlReportItem : ReportItem
    {
        /// <summary>
        /// Routes each item by exact, case-sensitive match of Type: "SORTIE" goes to Out, "ENTREE"
        /// to In, "PERTE" to Lost and "EXCEDENT" to Extra. If two items share one of these types,
        /// the later one wins the slot, and slots with no match keep whatever they held before the
        /// call. Any other item is kept in input order unless PaymentType.IsAccountType reports it
        /// as an account type.
        /// </summary>
        public static void Fill(CashControlReportItem cashControlReportItem, List<CashDrawerControlItem> cashDrawerControlItems, bool convertTypeToPaymentTypeLabel)
        {
            var list = new List<CashDrawerControlItem>();
            foreach (CashDrawerControlItem cashDrawerControlItem in cashDrawerControlItems)
            {
                if (cashDrawerControlItem.Type == "SORTIE")
                {
                    cashControlReportItem.OutCashDrawerControlItem = cashDrawerControlItem;
                }
                else if (cashDrawerControlItem.Type == "ENTREE")
                {
                    cashControlReportItem.InCashDrawerControlItem = cashDrawerControlItem;
                }
                else if (cashDrawerControlItem.Type == "PERTE")
                {
                    cashControlReportItem.LostCashDrawerControlItem = cashDrawerControlItem;
                }
                else if (cashDrawerControlItem.Type == "EXCEDENT")
                {
                    cashControlReportItem.ExtraCashDrawerControlItem = cashDrawerControlItem;
                }
                else
                {
                    if (PaymentType.IsAccountType(cashDrawerControlItem.Type) == false)
                    {
                        list.Add(cashDrawerControlItem);
                    }
                }
            }
            // The array is replaced on every call, even with zero items, so it is not null after
            // Fill.
            cashControlReportItem.CashDrawerControlItems = list.ToArray();

            // Labels overwrite Type on the very item objects taken from the caller's list, so the
            // original codes are gone afterwards. In and Out keep their raw types; only the
            // remaining items, Lost and Extra are converted.
            if (convertTypeToPaymentTypeLabel)
            {
                foreach(var item in cashControlReportItem.CashDrawerControlItems)
                {
                    item.Type = PaymentType.GetPaymentTypeLabel(item.Type);
                }
                if (cashControlReportItem.LostCashDrawerControlItem != null)
                {
                    cashControlReportItem.LostCashDrawerControlItem.Type = 
                        PaymentType.GetPaymentTypeLabel(cashControlReportItem.LostCashDrawerControlItem.Type);
                }
                if (cashControlReportItem.ExtraCashDrawerControlItem != null)
                {
                    cashControlReportItem.ExtraCashDrawerControlItem.Type =
                        PaymentType.GetPaymentTypeLabel(cashControlReportItem.ExtraCashDrawerControlItem.Type);
                }
            }
        }

        private string _Title;

        public CashControlReportItem() { }

        public CashControlReportItem(string title)
        {
            this._Title = title;
        }

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataMember]
        public CashDrawerControlItem[] CashDrawerControlItems { get; set; }

        [DataMember]
        public CashDrawerControlItem LostCashDrawerControlItem { get; set; }

        [DataMember]
        public CashDrawerControlItem ExtraCashDrawerControlItem { get; set; }

        [DataMember]
        public CashDrawerControlItem OutCashDrawerControlItem { get; set; }

        [DataMember]
        public CashDrawerControlItem InCashDrawerControlItem { get; set; }

        /// <summary>
        /// Adds the entered UserValue of every remaining item plus In and Out, skipping null slots
        /// and items without a value; Lost and Extra never count. Out is added as stored, so its
        /// sign comes from the data. Example: items 10, no value and 5, with In 20 and Out -3, give
        /// 32.
        /// </summary>
        public decimal Total
        {
            get
            {
                decimal result = 0M;

                if (this.CashDrawerControlItems != null)
                {
                    foreach (CashDrawerControlItem cashControlItem in this.CashDrawerControlItems)
                    {
                        if (cashControlItem.UserValue.HasValue == true)
                        {
                            result += cashControlItem.UserValue.Value;
                        }
                    }
                }
                if (this.InCashDrawerControlItem != null)
                {
                    if (this.InCashDrawerControlItem.UserValue.HasValue == true)
                    {
                        result += this.InCashDrawerControlItem.UserValue.Value;
                    }
                }
                if (this.OutCashDrawerControlItem != null)
                {
                    if (this.OutCashDrawerControlItem.UserValue.HasValue == true)
                    {
                        result += this.OutCashDrawerControlItem.UserValue.Value;
                    }
                }
                return result;
            }
        }

        public bool IsLostNull
        {
            get { return this.LostCashDrawerControlItem == null; }
        }
        public bool IsExtraNull
        {
            get { return this.ExtraCashDrawerControlItem == null; }
        }

        public bool IsInNull
        {
            get { return this.InCashDrawerControlItem == null; }
        }

        public bool IsOutNull
        {
            get { return this.OutCashDrawerControlItem == null; }
        }
    }
}
