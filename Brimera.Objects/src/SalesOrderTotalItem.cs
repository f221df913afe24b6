using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Classe représentant un cumul de taxe appliqué à une ligne de vente.
    /// Exemple : Ticket à 24.5% : sous-total 100 / total due 124.5
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class SalesOrderTotalItem
        : BaseObject
    {
        /// <summary>
        /// Constructeur.
        /// </summary>
        public SalesOrderTotalItem()
        {
        }

        /// <summary>
        /// Id.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public Guid SalesOrderTotalItemId { get; set; }

        /// <summary>
        /// Id.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// Position dans la commande.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int Position { get; set; }

        /// <summary>
        /// Code de la taxe appliquée.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string TaxCode { get; set; }

        /// <summary>
        /// Taux de la taxe appliquée.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public double TaxRate { get; set; }

        /// <summary>
        /// Sous total.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal SubTotal { get; set; }

        /// <summary>
        /// Total du.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal TotalDue { get; set; }

        /// <summary>
        /// Total du hors taxe.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal TotalDueWoTax { get; set; }

        /// <summary>
        /// Pourcentage de réduction appliqué sur le ticket.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public double? DiscountPercentInfo { get; set; }

        /// <summary>
        /// Montant de la réduction appliqué sur le ticket.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal DiscountValue { get; set; }

        /// <summary>
        /// Montant de la taxe appliqué sur le ticket.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal TaxAmount { get; set; }
    }
}
