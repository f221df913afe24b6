using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{

    /// <summary>
    /// Représente les données d'export Excel lignes d'encaissements (hors ventes aux clients).
    /// </summary>
    [DataContract]
    public class CashDrawerReportResultExportLine : BaseObject
    {
        /// <summary>
        /// Row for the sales export; only Date, BrimeraCode and BusinessEntityName raise change
        /// notifications.
        /// </summary>
        private DateTime _Date;
        private string _BrimeraCode;
        private string _BusinessEntityName;

        /// <summary>
        /// Parameterless constructor kept for serialization and for callers that fill properties
        /// afterwards.
        /// </summary>
        public CashDrawerReportResultExportLine()
        {
        }

        /// <summary>
        /// Date de création de l'enregistrement.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Date de la vente.
        /// </summary>
        [DataMember]
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            // Notifies only when the value actually changes, so setting the same date again raises
            // nothing.
            set
            {
                if (_Date != value)
                {
                    _Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Code Brimera de la vente.
        /// </summary>
        [DataMember]
        public string BrimeraCode
        {
            get
            {
                return _BrimeraCode;
            }
            set
            {
                if (_BrimeraCode != value)
                {
                    _BrimeraCode = value;
                    NotifyPropertyChanged("BrimeraCode");
                }
            }
        }

        /// <summary>
        /// Nom du tiers Brimera.
        /// </summary>
        [DataMember]
        public string BusinessEntityName
        {
            get
            {
                return _BusinessEntityName;
            }
            set
            {
                if (_BusinessEntityName != value)
                {
                    _BusinessEntityName = value;
                    NotifyPropertyChanged("BusinessEntityName");
                }
            }
        }

        /// <summary>
        /// Code de la tireur de caisse (Cash Drawer).
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// Nom du POS.
        /// </summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>
        /// User login (Serveur).
        /// </summary>
        [DataMember]
        public string UserLogin { get; set; }
        /// <summary>
        /// Numer de report.
        /// </summary>
        [DataMember]
        public string ReportNumber { get; set; }

        /// <summary>
        /// Nb de couverts.
        /// </summary>
        [DataMember]
        public string GuestTotalCount { get; set; }

        /// <summary>
        /// CA TTC.
        /// </summary>
        [DataMember]
        public decimal TotalReceipt { get; set; }

        /// <summary>
        /// CA HT.
        /// </summary>
        [DataMember]
        public decimal TotalReceiptTaxExcluding { get; set; }
    }
}
