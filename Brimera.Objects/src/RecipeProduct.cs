/*
 * Describes one component product of a recipe, its quantity and its unit cost before tax. Qty is
 * kept in the stock unit, and the static helpers convert to and from the unit used when writing
 * the recipe: kilograms become grams and litres become centilitres. UsageUnit and UsageQty apply
 * these helpers to the component's own UnitCode.
 */
namespace Brimera.Objects
{
	using System.Runtime.Serialization;

	[DataContract]
	public class RecipeProduct : BaseObject
	{
		public static readonly string FilePrefix = "RPP_";

		public RecipeProduct() { }

		[DataMember]
		public System.DateTime xModifiedDate { get; set; }

		[DataMember]
		public System.Guid RecipeProductId { get; set; }

		private System.Guid _ProductId;
		[DataMember]
		public System.Guid ProductId
		{
			get { return _ProductId; }
			set
			{
				if (_ProductId != value)
				{
					_ProductId = value;
					NotifyPropertyChanged("ProductId");
				}
			}
		}

		[DataMember]
		public System.Guid RecipeId { get; set; }

		private decimal _Qty;
		[DataMember]
		public decimal Qty
		{
			get { return _Qty; }
			set
			{
				if (_Qty != value)
				{
					_Qty = value;
					NotifyPropertyChanged("Qty");
					// TotalCostPriceTaxExcluding depends on Qty, so it is notified here as well.
					NotifyPropertyChanged("TotalCostPriceTaxExcluding");
				}
			}
		}

		private string _Name;
		[DataMember]
		public string Name
		{
			get { return _Name; }
			set
			{
				if (_Name != value)
				{
					_Name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		private string _UnitCode;
		[DataMember]
		public string UnitCode
		{
			get { return _UnitCode; }
			set
			{
				if (_UnitCode != value)
				{
					_UnitCode = value;
					NotifyPropertyChanged("UnitCode");
				}
			}
		}

		private decimal _UnitScaleTo1;
		[DataMember]
		public decimal UnitScaleTo1
		{
			get { return _UnitScaleTo1; }
			set
			{
				if (_UnitScaleTo1 != value)
				{
					_UnitScaleTo1 = value;
					NotifyPropertyChanged("UnitScaleTo1");
				}
			}
		}

		[DataMember]
		public decimal? UnitCostPriceTaxExcluding { get; set; }

		/// <summary>
		/// Renvoie le coût total hors taxes du composant
		/// </summary>
		public decimal? TotalCostPriceTaxExcluding
		{
			// A null unit cost gives null; otherwise, for example, 12 × 0.25 gives 3.
			get { return UnitCostPriceTaxExcluding == null ? null : (UnitCostPriceTaxExcluding * Qty); }
		}

		/// <summary>
		/// Unit used for a component in the recipe: grams for kilograms, centilitres for
		/// litres, otherwise the stock unit itself, or pieces when there is none.
		/// </summary>
		public static string UsageUnitCode(string stockUnitCode)
		{
			// Unit codes match without regard to case.
			if (string.Equals(stockUnitCode, Brimera.Objects.UnitCode.Kg.Code, System.StringComparison.OrdinalIgnoreCase))
				return "g";
			if (string.Equals(stockUnitCode, Brimera.Objects.UnitCode.Liter.Code, System.StringComparison.OrdinalIgnoreCase))
				return "cl";
			// A null or empty stock unit falls back to the piece code.
			return string.IsNullOrEmpty(stockUnitCode) ? Brimera.Objects.UnitCode.Piece.Code : stockUnitCode;
		}

		public static decimal UsageFactor(string stockUnitCode)
		{
			if (string.Equals(stockUnitCode, Brimera.Objects.UnitCode.Kg.Code, System.StringComparison.OrdinalIgnoreCase))
				return 1000m;
			// Units other than kilograms and litres use a factor of 1.
			return string.Equals(stockUnitCode, Brimera.Objects.UnitCode.Liter.Code, System.StringComparison.OrdinalIgnoreCase) ? 100m : 1m;
		}

		/// <summary>
		/// Converts a quantity recorded in the recipe unit back to the stock unit,
		/// rounded to three decimals.
		/// </summary>
		public static decimal ToStockQty(decimal usageQty, string stockUnitCode)
		{
			// For example, 250 g with a kilogram stock unit gives 0.25, and 333 cl with a litre
			// stock unit gives 3.33. A value of 0.0005 rounds up to 0.001, while 0.0004 becomes 0.
			return System.Math.Round(usageQty / UsageFactor(stockUnitCode), 3, System.MidpointRounding.AwayFromZero);
		}

		public string UsageUnit
		{
			get { return UsageUnitCode(UnitCode); }
		}

		public decimal UsageQty
		{
			// Not rounded: 0.25 kg gives 250 g, and 0.333 l gives 33.3 cl.
			get { return Qty * UsageFactor(UnitCode); }
		}
	}
}
