using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Caisse ou tiroir de caise (Cash Drawer) : liste et informations session de travail associées.
    /// </summary>
    [DataContract]
    public class CashDrawerReport : BaseObject
    {
        /// <summary>
        /// Prefix used to build file names for stored reports; changing it stops older files from
        /// being matched.
        /// </summary>
        public static readonly string FilePrefix = "CDR_";
        /// <summary>
        /// Identity is the report number plus drawer code joined by a comma, e.g. "R12,CD01"; a
        /// comma in either part makes the id ambiguous.
        /// </summary>
        public string GetUniqueId() { return string.Format("{0},{1}", ReportNumber, CashDrawerCode); }

        /// <summary>
        /// Clé primaire.
        /// </summary>
        [DataMember]
        public string ReportNumber { get; set; }

        /// <summary>
        /// Code de la caisse.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// Nom du POS.
        /// </summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>
        /// Montant total des ventes.
        /// </summary>
        [DataMember]
        public decimal? SalesAmount { get; set; }

        /// <summary>
        /// Date de mise à jour du record.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// Date début de la session (données incluses).
        /// </summary>
        [DataMember]
        public DateTime? ServiceStartDateTime { get; set; }

        /// <summary>
        /// Date de fin de la session (données incluses).
        /// </summary>
        [DataMember]
        public DateTime? ServiceEndDateTime { get; set; }

        /// <summary>
        /// Holds one of the shared ReportStatus instances, so identity is what the setter compares.
        /// </summary>
        private ReportStatus _ClosedStatus;
        /// <summary>
        /// Status écritures.
        /// </summary>
        [DataMember]
        public ReportStatus ClosedStatus
        {
            get
            {
                return _ClosedStatus;
            }
            set
            {
                // Reference comparison: a deserialized status with the same Value and Name still
                // counts as a change and raises the notification.
                if (!ReferenceEquals(_ClosedStatus, value))
                {
                    _ClosedStatus = value;
                    NotifyPropertyChanged("ClosedStatus");
                }
            }
        }

        private string _Comment;
        /// <summary>
        /// Commentaire.
        /// </summary>
        [DataMember]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }

        private string _ReportNumberOrigin;
        /// <summary>
        /// Numéro du report à l'origine de l'enregistrement.
        /// </summary>
        [DataMember]
        public string ReportNumberOrigin
        {
            get
            {
                return _ReportNumberOrigin;
            }
            set
            {
                if (_ReportNumberOrigin != value)
                {
                    _ReportNumberOrigin = value;
                    NotifyPropertyChanged("ReportNumberOrigin");
                }
            }
        }

        private string _Information;
        /// <summary>
        /// Informations pour l'utilisateur.
        /// </summary>
        [DataMember]
        public string Information
        {
            get
            {
                return _Information;
            }
            set
            {
                if (_Information != value)
                {
                    _Information = value;
                    NotifyPropertyChanged("Information");
                }
            }
        }

        /// <summary>
        /// Bit field read through ECashDrawerReportFlags; IsPmsOK and IsCashFundInitOK are derived
        /// from it.
        /// </summary>
        private int _xFlags;
        /// <summary>
        /// Flags du enregistrement dont les bits représentent des informations d'état.
        /// </summary>
        [DataMember]
        public int xFlags
        {
            get
            {
                return _xFlags;
            }
            set
            {
                if (_xFlags != value)
                {
                    _xFlags = value;
                    NotifyPropertyChanged("xFlags");
                    // The derived flag properties have no setter of their own, so bindings only
                    // refresh if they are notified here.
                    NotifyPropertyChanged("IsPmsOK");
                    NotifyPropertyChanged("IsCashFundInitOK");
                }
            }
        }

        /// <summary>
        /// Date d'ouverture.
        /// </summary>
        [DataMember]
        public DateTime? BeginDate { get; set; }
        /// <summary>
        /// Login de l'utilisateur ayant ouvert la caisse.
        /// </summary>
        [DataMember]
        public string BeginUserLogin { get; set; }
        /// <summary>
        /// Le type de report : % (Fermeture POS, Archive), USR.<br />
        /// </summary>
        /// <seealso cref="CashDrawerReportTypes"/>
        [DataMember]
        public string CashDrawerReportType { get; set; }
        /// <summary>
        /// Date de fermeture.
        /// </summary>
        [DataMember]
        public DateTime? ClosedDate { get; set; }
        /// <summary>
        /// Utilisateur mettant fin au report.
        /// </summary>
        [DataMember]
        public string ClosedUserLogin { get; set; }
        /// <summary>
        /// Date d'archivage
        /// </summary>
        [DataMember]
        public DateTime? ArchivedDate { get; set; }
        /// <summary>
        /// Login de l'utilisattur ayant créé l'archive.
        /// </summary>
        [DataMember]
        public string ArchivedUserLogin { get; set; }

        /// <summary>
        /// Vrai si le report est fermé (ClosedDate non null).
        /// </summary>
        /// <seealso cref="CashDrawerReport.ClosedDate"/>
        public bool IsClosed
        {
            // Closed means only that ClosedDate is set; ClosedUserLogin and LastClosedDateTime are
            // not checked.
            get
            {
                return ClosedDate != null;
            }
        }

        /// <summary>
        /// Date de première fermeture (Z).
        /// </summary>
        [DataMember]
        public DateTime? FirstClosedDateTime { get; set; }

        /// <summary>
        /// Date de dernière fermeture (Z).
        /// </summary>
        [DataMember]
        public DateTime? LastClosedDateTime { get; set; }

        /// <summary>
        /// Vrai si la cloture est commpléte.
        /// </summary>
        public bool IsCheckedClosed { get { return IsClosed && IsChecked; } }

        /// <summary>
        /// Position lors de l'édition du rapport.
        /// </summary>
        [DataMember]
        public int Position { get; set; }

        /// <summary>
        /// Vrai si le report est coché par l'utilisateur pour la création ou le suivi d'une archive.
        /// </summary>
        [DataMember]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Vrai si le status du contrôle PMS est OK.
        /// </summary>
        public bool IsPmsOK { get { return CashDrawerReportFlagsHelper.GetIsPmsOK((ECashDrawerReportFlags)xFlags); } }

        /// <summary>
        /// Vrai si le status d'initialisation du fond de caisse est OK.
        /// </summary>
        public bool IsCashFundInitOK { get { return CashDrawerReportFlagsHelper.GetIsCashFundInitOK((ECashDrawerReportFlags)xFlags); } }
    }
}
