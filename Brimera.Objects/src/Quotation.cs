using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Critères de filtre de la liste des devis. Les dates délimitent la période de
    /// dates de devis ; Text : recherche libre ; CustomerLogin : client recherché.
    /// </summary>
    public class QuotationFilter : BaseObject
    {
        /// <summary>
        /// Both dates default to SystemConfig.OriginDate.
        /// </summary>
        [DataMember]
        public DateTime BeginDate { get; set; } = SystemConfig.OriginDate;

        [DataMember]
        public DateTime EndDate { get; set; } = SystemConfig.OriginDate;

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string CustomerLogin { get; set; }
    }

    /// <summary>
    /// Ligne de la liste des devis. L'état EXPIRÉ est déduit, pour un devis OUVERT,
    /// de la date de fin de validité dépassée.
    /// </summary>
    public class QuotationListItem : BaseObject
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string QuotationNumber { get; set; }

        [DataMember]
        public DateTime? QuotationDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string CustomerLogin { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        /// <summary>Montant du devis.</summary>
        [DataMember]
        public decimal TotalDue { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string SellerLogin { get; set; }

        [DataMember]
        public string OrderName { get; set; }

        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public string CancelReason { get; set; }

        /// <summary>Nombre de livraisons ou notifications reçues pour ce devis.</summary>
        [DataMember]
        public int DeliveryCount { get; set; }

        /// <summary>Dernière livraison ou notification reçue pour ce devis, si il en existe une.</summary>
        [DataMember]
        public DateTime? LastDeliveryDate { get; set; }

        /// <summary>Libellé d'état affiché (EXPIRÉ pour un devis OUVERT dont la date de validité est dépassée).</summary>
        public string DisplayState => State == "OUVERT" && IsPastEndDate
            ? "EXPIRÉ" : State;

        /// <summary>
        /// Compares calendar dates against the local clock, so a quote is not past its end date
        /// until the day after EndDate. With no EndDate it never expires.
        /// </summary>
        public bool IsPastEndDate => EndDate.HasValue && EndDate.Value.Date < DateTime.Today;

        /// <summary>Le devis est ouvert, non expiré, et arrivera à terme d'ici "days" jours ou moins.</summary>
        public bool IsDueSoon(int days) => State == "OUVERT" && EndDate.HasValue && !IsPastEndDate
            && (EndDate.Value.Date - DateTime.Today).TotalDays <= days;
    }

    /// <summary>
    /// Une livraison ou notification d'un devis : canal, destinataire, date d'envoi
    /// et utilisateur.
    /// </summary>
    public class QuotationDelivery : BaseObject
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Channel { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string UserLogin { get; set; }
    }

    /// <summary>
    /// Paramètres de la gestion des devis : délais de validité proposés et délai
    /// d'alerte de fin de validité.
    /// </summary>
    [DataContract]
    public class QuotationSettings : BaseObject
    {
        /// <summary>Délai d'alerte de fin de validité avant l'échéance.</summary>
        [DataMember]
        public int ReminderDays { get; set; }

        /// <summary>
        /// This type does not check that Min ≤ Default ≤ Max.
        /// </summary>
        [DataMember]
        public int DefaultValidityDays { get; set; }

        [DataMember]
        public int MinValidityDays { get; set; }

        [DataMember]
        public int MaxValidityDays { get; set; }

        [DataMember]
        public bool IsInvoiceSystemUnlocked { get; set; }
    }

    /// <summary>
    /// Enregistrement / mise à jour des conditions d'un devis.
    /// </summary>
    [DataContract]
    public class QuotationTermsRequest : BaseObject
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public QuotationTerms Terms { get; set; }
    }

    /// <summary>
    /// Livraison ou notification d'un devis par le canal demandé.
    /// </summary>
    [DataContract]
    public class QuotationDeliverRequest : BaseObject
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string Channel { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>Ajoute les blocs texte.</summary>
        [DataMember]
        public bool WithTextItems { get; set; }
    }

    /// <summary>
    /// Contenu rendu pour une livraison de devis. Cf. QuotationDeliverRequest.
    /// </summary>
    [DataContract]
    public class QuotationDeliverResult : BaseObject
    {
        [DataMember]
        public string Channel { get; set; }

        /// <summary>Cf. BillDeliverResult.DocumentName.</summary>
        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// Holds the rendered document bytes; it may be unused when the document was printed.
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public List<TextItem> TextItems { get; set; }
        
        [DataMember]
        public bool IsPrinted { get; set; }
    }

    /// <summary>
    /// Duplicata d'un devis.
    /// </summary>
    [DataContract]
    public class QuotationDuplicateRequest : BaseObject
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// Acceptation d'un devis et transformation en commande. AcceptExpired : transformation
    /// possible même après la date de fin de validité.
    /// </summary>
    [DataContract]
    public class QuotationAcceptRequest : BaseObject
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>
        /// Null means no planned date was given.
        /// </summary>
        [DataMember]
        public DateTime? PlanificationDate { get; set; }

        /// <summary>Texte libre de l'opérateur.</summary>
        [DataMember]
        public string OrderInformation { get; set; }

        /// <summary>Commentaire client.</summary>
        [DataMember]
        public string CustomerComment { get; set; }

        /// <summary>
        /// When false, accepting a quote past its end date must be refused by the handler of this
        /// request.
        /// </summary>
        [DataMember]
        public bool AcceptExpired { get; set; }
    }
}
