using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
    /// <summary>
    /// What the till asks for when it adds a product to a ticket: product, quantity and price,
    /// the adjectives chosen, where the line goes (level, set page, detail type) and the sub-lines
    /// (set elements, modifiers) to add with it.
    /// </summary>
    public class AddSalesOrderDetailInfo
    {
        public Guid ProductId { get; set; }
        public Guid? ProductConfigurationId { get; set; }
        /// <summary>Name to print instead of the product's; null keeps the product's.</summary>
        public string Name { get; set; }
        public double Qty { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>PriceTypeMode.Id the price was taken at.</summary>
        public int PriceType { get; set; }
        public Guid? TaxId { get; set; }
        public decimal DiscountValue { get; set; }
        public double? DiscountPercentInfo { get; set; }
        public bool? IsFree { get; set; }
        public bool IsManualWeight { get; set; }
        public bool IsQtyFromScale { get; set; }
        public string Adjective1 { get; set; }
        public string Adjective2 { get; set; }
        public string Adjective3 { get; set; }
        public string GuestName { get; set; }
        public int Level { get; set; }
        public int? LevelInSet { get; set; }
        /// <summary>Line the new line goes under (set element, modifier); null for a root line.</summary>
        public Guid? ParentSalesOrderDetailId { get; set; }
        /// <summary>SalesOrderDetail flag bits of the line kind (set element, modifier...).</summary>
        public int DetailType { get; set; }
        public int? SendStatus { get; set; }
        /// <summary>Adds a new line even when the last one could take the quantity.</summary>
        public bool ForceNewSalesOrderDetail { get; set; }
        public bool? ReplaceExistingDetail { get; set; }
        public Guid? SalesOrderDetailIdToReplace { get; set; }
        public List<AddSalesOrderDetailInfo> Details { get; set; } = new List<AddSalesOrderDetailInfo>();

        /// <summary>Name of the new line: the name asked for when there is one, else the product's.</summary>
        public static string GetLineName(Guid productId, string productName, string requestedName)
            => string.IsNullOrEmpty(requestedName) ? productName : requestedName;

        /// <summary>Name of a free line as typed, trimmed; null when nothing usable was typed.</summary>
        public static string FreeLineName(string typed)
            => string.IsNullOrWhiteSpace(typed) ? null : typed.Trim();

        /// <summary>A copy whose sub-lines are copies too, so editing one leaves the other as it was.</summary>
        public AddSalesOrderDetailInfo Clone()
        {
            var copy = (AddSalesOrderDetailInfo)MemberwiseClone();
            copy.Details = Details.ConvertAll(detail => detail.Clone());
            return copy;
        }
    }
}
