/*
 * Defines the data contracts for issuing a bill. BillOutputOptions and BillOutputResult hold the
 * output settings and outcomes shared with duplicates. IssueBillRequest adds the sales order id
 * and a customer login, and IssueBillResult adds a status, an error message and the bill number.
 * Base and derived classes all carry DataContract, so the base DataMembers are serialized as part
 * of each derived contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Options d'issue partagees facture / duplicata : impression, sorties texte, envoi par mail et tracabilite.
    /// </summary>
    [DataContract]
    public class BillOutputOptions
    {
        [DataMember]
        public bool PrintBill { get; set; }
        [DataMember]
        public bool WithTextItems { get; set; }
        [DataMember]
        public string ProfilId { get; set; }
        [DataMember]
        public string SharedPrinterId { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string DuplicataReason { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>Resultat d'issue commun a la facture et au duplicata.</summary>
    [DataContract]
    public class BillOutputResult
    {
        [DataMember]
        public List<TextItem> TextItems { get; set; }
        /// <summary>
        /// Print and mail failures each have their own field, separate from ErrorMessage in
        /// IssueBillResult.
        /// </summary>
        [DataMember]
        public string PrintError { get; set; }
        [DataMember]
        public string MailError { get; set; }
    }

    /// <summary>
    /// Demande d'emission de la facture d'une commande.
    /// </summary>
    [DataContract]
    public class IssueBillRequest : BillOutputOptions
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string CustomerLogin { get; set; }
    }

    [DataContract]
    public class IssueBillResult : BillOutputResult
    {
        [DataMember]
        public ECreateSalesOrderBillStatus Status { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public string BillNumber { get; set; }
    }
}
