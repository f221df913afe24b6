/*
 * One receipt line: a product with its quantity, price type, unit price, tax and discount figures,
 * totals and audit fields. Details holds child ReceiptLine entries, so lines can nest into a tree.
 * Level, DetailType and ProductSetPageIndex are nullable ints describing a line's place in that
 * structure. Adjectives attaches a string array to the line.
 */
using Brimera.Objects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptLine {

        /// <summary>
        /// ReceiptLineId and ReceiptId are both nullable, so a line can be sent before either
        /// identifier exists.
        /// </summary>
        [DataMember]
        public Guid? ReceiptLineId { get; set; }

        [DataMember]
        public Guid? ReceiptId { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreateMachineName { get; set; }

        [DataMember]
        public int? Level { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        [DataMember]
        public Guid? ProductId { get; set; }

        [DataMember]
        public string ProductCategory { get; set; }

        [DataMember]
        public string ProductSubCategory { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// ProductQty is a double while the prices are decimal, so fractional quantities are
        /// allowed. Multiplying the two in C# needs an explicit conversion.
        /// </summary>
        [DataMember]
        public double ProductQty { get; set; }

        // i.e. Cost price, Basic price, Unit price (default value)
        [DataMember]
        public int? PriceType { get; set; }

        // Cette proproété tient compte des réductions en valeur
        [DataMember]
        public decimal UnitPrice { get; set; }

        [DataMember]
        public bool IsFree { get; set; }

        // Product tax type in case of import
        [DataMember]
        public string TaxCode { get; set; }

        /// <summary>
        /// TaxRate and DiscountRateInfo are double rates, while DiscountValue and the three totals
        /// are decimal amounts.
        /// </summary>
        [DataMember]
        public double? TaxRate { get; set; }

        [DataMember]
        public double? DiscountRateInfo { get; set; }

        // Représente la réduction de prix
        [DataMember]
        public decimal? DiscountValue { get; set; }

        [DataMember]
        public decimal? TotalTaxAmount { get; set; }

        [DataMember]
        public decimal? TotalTaxExcluding { get; set; }

        [DataMember]
        public decimal? TotalTaxIncluding { get; set; }

        /// <summary>
        /// Recursive: each child is a full ReceiptLine that may have its own Details. Code walking
        /// the tree must handle both null and empty arrays at every level.
        /// </summary>
        [DataMember]
        public ReceiptLine[] Details { get; set; }

        [DataMember]
        public string[] Adjectives { get; set; }

        /// <summary>
        /// SendStatus, ProductSetPageIndex and DetailType are nullable ints, so each may be absent
        /// on a given line.
        /// </summary>
        [DataMember]
        public int? SendStatus { get; set; }

        [DataMember]
        public string SourceOrigin { get; set; }

        [DataMember]
        public int? ProductSetPageIndex { get; set; }

        [DataMember]
        public int? DetailType { get; set; }

        [DataMember]
        public Guid? ProductConfigurationId { get; set; }

        [DataMember]
        public string OperationCode { get; set; }
    }
}
