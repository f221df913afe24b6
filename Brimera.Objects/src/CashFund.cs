using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Fond de caisse.
    /// </summary>
    [DataContract]
    public class CashFund : BaseObject
    {
        /// <summary>
        /// Créé un nouvel objet.
        /// </summary>
        public CashFund()
        {
            // Lists start empty so callers can add items without a null check.
            TotalItems = new List<CashFundTotal>();
            TransactionCashFundItems = new List<CashFundItem>();
        }

        /// <summary>
        /// Liste d'items.
        /// </summary>
        [DataMember]
        public List<CashFundItem> TransactionCashFundItems { get; set; }

        /// <summary>
        /// Alias du report.
        /// </summary>
        [DataMember]
        public string ReportNumber { get; set; }

        /// <summary>
        /// Alias du Cash Drawer.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// Vrai si le report (Cash Drawer) est ouvert.
        /// </summary>
        [DataMember]
        public bool IsOpened { get; set; }

        /// <summary>
        /// Fond de caisse initial en espèces.
        /// </summary>
        [DataMember]
        public decimal CashOpeningValue { get; set; }

        /// <summary>
        /// Total des encaissements en espèces sur la période.
        /// </summary>
        [DataMember]
        public decimal CashSalesValue { get; set; }

        /// <summary>
        /// Total des apports saisis sur la période.
        /// </summary>
        [DataMember]
        public decimal CashContributionValue { get; set; }

        /// <summary>
        /// Total des retraits caisse saisis sur la période.
        /// </summary>
        [DataMember]
        public decimal CashWithdrawalValue { get; set; }

        /// <summary>
        /// Solde théorique.
        /// </summary>
        [DataMember]
        public decimal CashTheoreticalValue { get; set; }

        /// <summary>
        /// Vrai si il y une sauvegarde.
        /// </summary>
        [DataMember]
        public bool HasCheckpoint { get; set; }

        /// <summary>
        /// Solde compté.
        /// </summary>
        [DataMember]
        public decimal? CashCountedValue { get; set; }

        /// <summary>
        /// Vrai si le comptage des espèces n'as pas été saisi.
        /// </summary>
        [DataMember]
        public bool IsCashNotCounted { get; set; }

        /// <summary>
        /// Différence compté - théorique.
        /// </summary>
        [DataMember]
        public decimal? CashDifferenceValue { get; set; }

        /// <summary>
        /// Retrait de clôture.
        /// </summary>
        [DataMember]
        public decimal CashClosingWithdrawalValue { get; set; }

        /// <summary>
        /// Fond de caisse à reporter à l'ouverture prochaine.
        /// </summary>
        [DataMember]
        public decimal CashCarriedForwardValue { get; set; }

        /// <summary>
        /// Motif saisi si la différence n'est pas nulle.
        /// </summary>
        [DataMember]
        public string CashDifferenceReason { get; set; }

        /// <summary>
        /// Comptage initial.
        /// </summary>
        [DataMember]
        public decimal? ResumeValue { get; set; }

        /// <summary>
        /// Date comptage initial.
        /// </summary>
        [DataMember]
        public DateTime? InitialDate { get; set; }

        /// <summary>
        /// The four totals below are nullable; null is treated as zero only in TotalValue.
        /// </summary>
        private decimal? _TotalInitialValue;
        /// <summary>
        /// Le total des soldes init.
        /// </summary>
        [DataMember]
        public decimal? TotalInitialValue
        {
            get
            {
                return _TotalInitialValue;
            }
            set
            {
                if (_TotalInitialValue != value)
                {
                    _TotalInitialValue = value;
                    NotifyPropertyChanged("TotalInitialValue");
                }
            }
        }

        private decimal? _TotalCashInValue;
        /// <summary>
        /// Soldes encaissements en espèces.
        /// </summary>
        [DataMember]
        public decimal? TotalCashInValue
        {
            get
            {
                return _TotalCashInValue;
            }
            set
            {
                if (_TotalCashInValue != value)
                {
                    _TotalCashInValue = value;
                    NotifyPropertyChanged("TotalCashInValue");
                }
            }
        }

        private decimal? _TotalInValue;
        /// <summary>
        /// Soldes apports.
        /// </summary>
        [DataMember]
        public decimal? TotalInValue
        {
            get
            {
                return _TotalInValue;
            }
            set
            {
                if (_TotalInValue != value)
                {
                    _TotalInValue = value;
                    NotifyPropertyChanged("TotalInValue");
                }
            }
        }

        private decimal? _TotalOutValue;
        /// <summary>
        /// Soldes augmentation.
        /// </summary>
        [DataMember]
        public decimal? TotalOutValue
        {
            get
            {
                return _TotalOutValue;
            }
            set
            {
                if (_TotalOutValue != value)
                {
                    _TotalOutValue = value;
                    NotifyPropertyChanged("TotalOutValue");
                }
            }
        }

        private bool _HasCashFundItems;
        /// <summary>
        /// Vrai si il y des fonds de caisse autres que Espèces (CB, TRSRY, TRING...etc).
        /// </summary>
        [DataMember]
        public bool HasCashFundItems
        {
            get
            {
                return _HasCashFundItems;
            }
            set
            {
                if (_HasCashFundItems != value)
                {
                    _HasCashFundItems = value;
                    NotifyPropertyChanged("HasCashFundItems");
                }
            }
        }

        /// <summary>
        /// La liste de soldes par type de fond de caisse.
        /// </summary>
        [DataMember]
        public List<CashFundTotal> TotalItems { get; set; }

        /// <summary>
        /// La somme de tous les soldes des items de fond de caisse.
        /// </summary>
        public decimal TotalValue
        {
            get
            {
                // Out is added, not subtracted, so withdrawals must already carry a negative sign
                // for the sum to be a balance.
                return (TotalInitialValue ?? 0) + (TotalInValue ?? 0) + (TotalCashInValue ?? 0) + (TotalOutValue ?? 0);
            }
        }

        /// <summary>
        /// Réordonne TotalItems.
        /// </summary>
        public void ReOrderTotalItems()
        {
            // Sorted by the displayed payment type label rather than by code; it replaces the list
            // with a new one.
            TotalItems = TotalItems.OrderBy(it => PaymentType.GetPaymentTypeLabel(it.ValueType)).ToList();
        }

        /// <summary>
        /// Renvoi la date du premier item ou date session.
        /// </summary>
        public DateTime GetFirstItemDate()
        {
            // Returns the date of the first total, in list order, that has one, so call
            // ReOrderTotalItems first if the order matters.
            if (TotalItems != null)
            {
                foreach (CashFundTotal total in TotalItems)
                {
                    var d = total.GetFirstItemDate();
                    if (d != null)
                        return d.Value;
                }
            }
            // With no dated item it falls back to today's local date at midnight.
            return DateTime.Now.Date;
        }
    }
}
