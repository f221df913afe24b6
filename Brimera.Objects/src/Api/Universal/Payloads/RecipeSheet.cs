/*
 * Recipe view for one product: an optional recipe id, cost price and optional margin and ratio
 * excluding tax, allergen text, the recipe lines, a portion count and the names lacking a cost.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class RecipeSheet
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid? RecipeId { get; set; }

        [DataMember]
        public decimal CostPriceTaxExcluding { get; set; }

        [DataMember]
        public string Allergens { get; set; }

        [DataMember]
        public decimal? MarginTaxExcluding { get; set; }

        [DataMember]
        public decimal? Ratio { get; set; }

        [DataMember]
        public RecipeProduct[] Lines { get; set; } = new RecipeProduct[0];

        /// <summary>
        /// Starts at 1 rather than 0 when the sheet is built with new.
        /// </summary>
        [DataMember]
        public int Portions { get; set; } = 1;

        [DataMember]
        public string[] MissingCostNames { get; set; } = new string[0];
    }
}
