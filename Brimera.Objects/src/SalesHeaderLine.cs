/*
 * Models one serializable sales header row, with a French Display caption per column, holding
 * ticket dates, people, machine names, flags and totals. Like the detail line, it derives hour,
 * year-month, month, day-of-week and channel lazily from CreatedDate and SourceOrigin. Each value
 * is cached in a private field on first read, and a setter can override it. Unlike the detail
 * line, those derived members carry no DataMember, so only their inputs travel through
 * serialization and a receiver rebuilds them on first read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesHeaderLine
    {
        public SalesHeaderLine()
        {
            ;
        }

        /// <summary>
        /// Starts at 1 for instances built in code. DataContractSerializer creates objects without
        /// running initializers or constructors, so a deserialized line takes Count from the data
        /// and reads 0 if it is absent.
        /// </summary>
        [DataMember]
        [Display(Name = "Nb")]
        public int Count { get; set; } = 1;

        [Display(Name = "Date archive")]
        [DataMember] 
        public DateTime ArchivedDate { get; set; }
        
        [Display(Name = "Date création")]
        [DataMember] 
        public DateTime CreatedDate { get; set; }
        
        [Display(Name = "Date clôture")]
        [DataMember] 
        public DateTime ClosedDate { get; set; }
        
        /// <summary>
        /// Has no Display caption, unlike the other dates in this class.
        /// </summary>
        [DataMember]
        public DateTime? CancelledDate { get; set; }

        [Display(Name = "Date d'impression de la Note")]
        [DataMember] 
        public DateTime? SalesOrderPrintDate { get; set; }

        [Display(Name = "Date d'envoie en prepa'")]
        [DataMember] 
        public DateTime? SendToPreparationDate { get; set; }

        [Display(Name = "Caisse propriétaire")]
        [DataMember] 
        public string CreatePosMachineName { get; set; }

        [Display(Name = "Propriétaire")]
        [DataMember] 
        public string CreateUserLogin { get; set; }

        [Display(Name = "Information Complémentaire")]
        [DataMember] 
        public string AdditionalInfo { get; set; }

        [Display(Name = "Caisse encaisseuse")]
        [DataMember] 
        public string ClosedPosMachineName { get; set; }

        [Display(Name = "Encaisseur")]
        [DataMember] 
        public string ClosedUserLogin { get; set; }

        [Display(Name = "Ticket Négatif")]
        [DataMember] 
        public bool IsNegative { get; set; }

        [Display(Name = "Perte")]
        [DataMember] 
        public bool IsLost { get; set; }

        /// <summary>
        /// The only bool flag here with no Display caption.
        /// </summary>
        [DataMember] 
        public bool IsCustomerAccountTransaction { get; set; }

        [Display(Name = "Offert")]
        [DataMember] 
        public bool IsFree { get; set; }

        [Display(Name = "Négatif créé")]
        [DataMember] 
        public bool IsNegativeCreated { get; set; }

        [DataMember]
        [Display(Name = "Client")]
        public string CustomerLogin { get; set; }

        [DataMember]
        [Display(Name = "Type opération")]
        public string OperationType { get; set; }
                
        [DataMember]
        [Display(Name = "Type vente")]
        public string SalesTypeName { get; set; }

        [DataMember]
        [Display(Name = "No rapport")]
        public string ReportNumber { get; set; }

        [DataMember]
        [Display(Name = "No ticket")]
        public string ReceiptNumber { get; set; }

        [DataMember]
        [Display(Name = "Table")]
        public string SalesOrderName { get; set; }

        [DataMember]
        [Display(Name = "Identifiant ticket")]
        public string SalesOrderId { get; set; }

        [DataMember]
        [Display(Name = "Localisation")]
        public string Localisation { get; set; }

        [DataMember]
        [Display(Name = "Zone")]
        public string Area { get; set; }

        [DataMember]
        [Display(Name = "Sous-total TTC")]
        public decimal SubTotal { get; set; }

        [DataMember]
        [Display(Name = "Total TTC")]
        public decimal TotalDue { get; set; }

        [DataMember]
        [Display(Name = "Total TVA")]
        public decimal TotalTaxAmount { get; set; }

        /// <summary>
        /// Tax-excluded total; the matching member on the detail line is named
        /// TotalDueTaxExcluding.
        /// </summary>
        [DataMember]
        [Display(Name = "Total HT")]
        public decimal TotalTaxExcluded { get; set; }

        [DataMember]
        [Display(Name = "Cv")]
        public int TotalGuestCount { get; set; }

        /// <summary>
        /// Not a data member, so a deserialized header starts with a null cache and formats
        /// CreatedDate again, e.g. 14:05 gives "14H".
        /// </summary>
        private string _CreateHour;
        [Display(Name = "Heure")]
        public string CreateHour 
        {
            get
            {
                if (this._CreateHour == null)
                {
                    this._CreateHour = this.CreatedDate.ToString("HH") + "H";
                }
                return this._CreateHour;
            }
            set
            {
                this._CreateHour = value;
            }
        }

        private string _CreateYearMonth;
        [Display(Name = "Année-Mois")]
        public string CreateYearMonth
        {
            get
            {
                if (this._CreateYearMonth == null)
                {
                    // A four-digit year, a dash and a two-digit month, so text order of these
                    // values matches chronological order. The value is fixed after first read.
                    this._CreateYearMonth = this.CreatedDate.ToString("yyyy-MM");
                }
                return this._CreateYearMonth;
            }
            set
            {
                this._CreateYearMonth = value;
            }
        }

        private int? _CreateMonth;
        [Display(Name = "Mois")]
        public int CreateMonth 
        {
            get
            {
                if (this._CreateMonth == null)
                {
                    // Month number 1 to 12 from CreatedDate. An explicit set, even to 0, replaces
                    // it, because only null triggers the derivation.
                    this._CreateMonth = CreatedDate.Month;
                }

                return this._CreateMonth.Value;
            }
            set
            {
                this._CreateMonth = value;
            }
        }

        private string _CreateDayOfWeek;
        [Display(Name = "Jour")]
        public string CreateDayOfWeek
        {
            get
            {
                if (this._CreateDayOfWeek == null)
                {
                    // Sunday is DayOfWeek 0, so the prefix runs from 1 for Sunday through 7 for
                    // Saturday, joined by "=" to the current culture's short day name.
                    this._CreateDayOfWeek = ((int)this.CreatedDate.DayOfWeek + 1).ToString() + "=" + this.CreatedDate.ToString("ddd");
                }
                return this._CreateDayOfWeek;
            }
            set
            {
                this._CreateDayOfWeek = value;
            }
        }

        [DataMember]
        [Display(Name = "Partie de la journée")]
        public int DayPart { get; set; }

        /// <summary>
        /// The input to SalesChannel below; only whether it is empty matters there.
        /// </summary>
        [DataMember]
        [Display(Name = "Origine")]
        public string SourceOrigin { get; set; }

        private string _SalesChannel;
        [Display(Name = "Canal")]
        public string SalesChannel 
        {
            get
            {
                // Null and empty both trigger derivation, so setting an empty string cannot clear
                // the channel.
                if (String.IsNullOrEmpty(this._SalesChannel))
                {
                    // An empty SourceOrigin yields "CAISSES" and any other value "PLATEFORMES".
                    // Once stored, later SourceOrigin changes are ignored.
                    if (String.IsNullOrEmpty(this.SourceOrigin))
                    {
                        this._SalesChannel = "CAISSES";
                    }
                    else
                    {
                        this._SalesChannel = "PLATEFORMES";
                    }
                }
                return this._SalesChannel;
            }
            set { this._SalesChannel = value; }
        }

    }
}
