using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Asks the server to move the chosen lines (and GuestSplitCount covers) of an order into a new
	/// order (/SalesOrder/SalesOrderMobileSplitObject). The answer carries Result (0 success, 1 the
	/// source order could not be saved, 2 the split failed) and both orders.
	/// </summary>
	public class SalesOrderMobileSplitObject
	{
		public SalesOrderMobileObject SourceSalesOrderMobileObject { get; set; }
		public List<SalesOrderDetailSplitItem> SalesOrderDetailSplitItems { get; set; }
		public int GuestSplitCount { get; set; }

		public int Result { get; set; }
		public SalesOrderMobileObject TargetSalesOrderMobileObject { get; set; }
	}

	/// <summary>
	/// A line of the order being split, with the quantity chosen to move (Qty, at most the source
	/// line's) and its sub-lines at the same proportion. Price and OverallPrice are the source
	/// line's totals (without and with sub-lines) for that quantity.
	/// </summary>
	public class SalesOrderDetailSplitItem : BaseObject
	{
		private bool _IsSelected;
		private double _Qty;

		public SalesOrderDetail SourceSalesOrderDetail { get; set; }

		public List<SalesOrderDetailSplitItem> Details { get; set; } = new List<SalesOrderDetailSplitItem>();

		public string Name => SourceSalesOrderDetail?.Name;

		public bool IsSelected
		{
			get => _IsSelected;
			set
			{
				if (_IsSelected != value)
				{
					_IsSelected = value;
					NotifyPropertyChanged();
				}
			}
		}

		public double Qty
		{
			get => _Qty;
			set
			{
				if (_Qty != value)
				{
					_Qty = value;
					NotifyPropertyChanged();
					NotifyPropertyChanged(nameof(Price));
					NotifyPropertyChanged(nameof(OverallPrice));
				}
			}
		}

		public decimal Price => Prorate(SourceSalesOrderDetail?.TotalDue ?? 0m);

		public decimal OverallPrice => Prorate(SourceSalesOrderDetail?.OverallTotalDue ?? 0m);

		/// <summary>One item per line, each with its sub-lines, at the lines' full quantities.</summary>
		public static List<SalesOrderDetailSplitItem> FromSalesOrderDetails(IEnumerable<SalesOrderDetail> salesOrderDetails)
		{
			return salesOrderDetails
				.Select(detail => new SalesOrderDetailSplitItem
				{
					SourceSalesOrderDetail = detail,
					Qty = detail.Qty,
					Details = FromSalesOrderDetails(detail.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>())
				})
				.ToList();
		}

		/// <summary>
		/// Sets the quantity to move and scales the sub-lines with it, e.g. 1 of a line of 2 moves
		/// half of each sub-line.
		/// </summary>
		public static void ChangeOverallQty(SalesOrderDetailSplitItem item, double qty)
		{
			double sourceQty = item.SourceSalesOrderDetail?.Qty ?? 0d;
			item.Qty = qty;
			foreach (SalesOrderDetailSplitItem detail in item.Details)
			{
				double detailSourceQty = detail.SourceSalesOrderDetail?.Qty ?? 0d;
				ChangeOverallQty(detail, sourceQty == 0d ? 0d : detailSourceQty * qty / sourceQty);
			}
		}

		private decimal Prorate(decimal sourceTotal)
		{
			double sourceQty = SourceSalesOrderDetail?.Qty ?? 0d;
			if (sourceQty == 0d)
			{
				return 0m;
			}
			return Math.Round(sourceTotal * (decimal)(Qty / sourceQty), 2, MidpointRounding.AwayFromZero);
		}
	}
}
