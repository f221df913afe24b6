/*
 * Declares the serializable cash-fund movement record, the category vocabulary and the search
 * filter. In CashFundItem, Status, ValueType, Value and Comment raise PropertyChanged only when
 * the new value differs, and the other members are plain auto-properties. CashFundItemCategory
 * holds the string constants that CashFundGestures reuses for withdrawal categories and for the
 * opening transaction. CashFundItemFilter carries optional search criteria as public serialized
 * fields.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashFundItem : BaseObject
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public System.DateTime xModifiedDate { get; set; }

        [DataMember]
        public System.DateTime xCreatedDate { get; set; }

        private int _Status;
        /// <summary>
        /// The setter compares before assigning, so writing the same value raises no
        /// PropertyChanged; ValueType, Value and Comment below follow the same pattern.
        /// </summary>
        [DataMember] public int Status { get { return _Status; } set { if (_Status != value) { _Status = value; NotifyPropertyChanged("Status"); } } }

        private string _ValueType;
        [DataMember] public string ValueType { get { return _ValueType; } set { if (_ValueType != value) { _ValueType = value; NotifyPropertyChanged("ValueType"); } } }

        private decimal? _Value;
        /// <summary>
        /// Nullable here, unlike the non-nullable Value of CashFundItemTransactionItem, so an
        /// absent amount stays distinct from zero.
        /// </summary>
        [DataMember] public decimal? Value { get { return _Value; } set { if (_Value != value) { _Value = value; NotifyPropertyChanged("Value"); } } }

        private string _Comment;
        [DataMember] public string Comment { get { return _Comment; } set { if (_Comment != value) { _Comment = value; NotifyPropertyChanged("Comment"); } } }

        [DataMember]
        public int xFlags { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Non-nullable, so a record always has a date, DateTime.MinValue if never set;
        /// CashFundTotal.GetFirstItemDate reads it.
        /// </summary>
        [DataMember]
        public System.DateTime Date { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreatePosMachineName { get; set; }

        [DataMember]
        public decimal? ExtraD1 { get; set; }

        [DataMember]
        public decimal? ExtraD2 { get; set; }

        [DataMember]
        public int? ExtraI1 { get; set; }

        [DataMember]
        public int? ExtraI2 { get; set; }

        [DataMember]
        public string ExtraS1 { get; set; }

        [DataMember]
        public string ExtraS2 { get; set; }

        //  Libellé affichable d'un moyen de règlement (colonne de relevé) via PaymentType.
        public string ValueTypeLabel => PaymentType.GetPaymentTypeLabel(ValueType);
    }

    /// <summary>
    /// Vocabulaire normatif des catégories de mouvement de fond de caisse. Valeurs
    /// UPPERCASE relues par les rapports (CashFund) ainsi que par le contrôleur
    /// CashFundItemController. Constantes transverses partagées client/serveur.
    /// </summary>
    public class CashFundItemCategory
    {
        /// <summary>
        /// ACHAT, REMBOURSEMENT and AVANCE_SALAIRE make up CashFundGestures.WithdrawalCategories;
        /// OUVERTURE is the category that OpeningTransaction uses.
        /// </summary>
        public const string ACHAT = "ACHAT";
        public const string VENTE = "VENTE";
        public const string APPORT = "APPORT";
        public const string REMBOURSEMENT = "REMBOURSEMENT";
        /// <summary>
        /// The stored text has a space, unlike the identifier and unlike ANCIEN_SOLDE's underscore,
        /// so compare against the constant; WithdrawalCategories.Contains matches exactly and
        /// case-sensitively, so CheckMovement refuses "avance salaire".
        /// </summary>
        public const string AVANCE_SALAIRE = "AVANCE SALAIRE";
        public const string ANCIEN_SOLDE = "ANCIEN_SOLDE";
        public const string OUVERTURE = "OUVERTURE";
        public const string CLOTURE = "CLOTURE";
        public const string INVENTAIRE = "INVENTAIRE";
    }

    /// <summary>
    /// Public fields, not properties; each one carries [DataMember], so each is serialized in the
    /// same way as a property.
    /// </summary>
    [DataContract]
    public class CashFundItemFilter
    {
        /// <summary>
        /// Both bounds are nullable, the same types that CashFundGestures.CheckWithdrawalsPeriod
        /// takes; that check refuses a missing bound or an end not after the begin, and accepts a
        /// 366-day span but refuses a 367-day one.
        /// </summary>
        [DataMember]
        public System.DateTime? BeginDate;
        [DataMember]
        public System.DateTime? EndDate;
        [DataMember]
        public string Type;
        [DataMember]
        public string ValueType;
        //  Motif (ACHAT, REMBOURSEMENT, AVANCE SALAIRE) : prélèvements d'une période isolables
        //  au plus près des données (export, totaux filtrés).
        [DataMember]
        public string Category;
        [DataMember]
        public string CashDrawerCode;
        [DataMember]
        public string ReportNumber;
    }
}
