/*
 * Holds optional ticket search criteria and tests sales orders against them; a null or blank
 * criterion imposes nothing, and an order passes only when every criterion that is set holds.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
	/// <summary>The ticket search fields; persisted per report number by the Z-reports tab.</summary>
	public sealed class ZTicketFilter
	{
		public string? Text { get; set; }

		public string? Seller { get; set; }

		public string? Cashier { get; set; }

		public string? Machine { get; set; }

		public string? Payment { get; set; }

		public string? SalesType { get; set; }

		public bool? ToBill { get; set; }

		public bool? SellerNotCashier { get; set; }

		public bool? CorrectedAfterCashIn { get; set; }

		public bool? Unbalanced { get; set; }

		public bool Matches(SalesOrder order)
		{
			// When set, requires the seller and cashier logins to differ (true) or to be equal
			// (false).
			if (SellerNotCashier is bool sellerNotCashier && sellerNotCashier != (order.CreateUserLogin != order.ClosedUserLogin))
				return false;
			if (!order.MatchesCorrectedAfterCashIn(CorrectedAfterCashIn) || !order.MatchesUnbalanced(Unbalanced))
				return false;
			// The text is trimmed and matched case-insensitively as a substring of any of five
			// order fields; null fields never match.
			if (!string.IsNullOrWhiteSpace(Text) && !(new[] { order.ReceiptNumber, order.SalesOrderNumber, order.ReportNumber, order.Name, order.SalesTypeName }).Any(field => field?.Contains(Text.Trim(), StringComparison.OrdinalIgnoreCase) ?? false))
				return false;
			if (!Is(order.CreateUserLogin, Seller) || !Is(order.ClosedUserLogin, Cashier) || !Is(order.ClosedPosMachineName, Machine) || !Is(order.SalesTypeName, SalesType))
				return false;
			if (!string.IsNullOrWhiteSpace(Payment) && !(order.PaymentDetails?.Contains(Payment.Trim(), StringComparison.OrdinalIgnoreCase) ?? false))
				return false;
			// An order counts as to bill when its cash-in was abandoned or its payment details
			// contain the to-bill symbol, and the flag must equal that result.
			if (ToBill is bool toBill && toBill != (order.CashInStatus == ECashInStatus.Abandoned || (order.PaymentDetails?.Contains(S_ToBillSymbol) ?? false)))
				return false;
			return true;
		}

		public IEnumerable<SalesOrder> Apply(IEnumerable<SalesOrder> orders) => orders.Where(Matches);

		/// <summary>
		/// Whole-value, case-insensitive equality with the trimmed wanted value, so a partial name
		/// or a null order field fails any criterion that is set.
		/// </summary>
		private static bool Is(string? value, string? wanted) => string.IsNullOrWhiteSpace(wanted) || string.Equals(value, wanted.Trim(), StringComparison.OrdinalIgnoreCase);

		/// <summary>PaymentType.GetSymbol("A FACTURER") marks the "to bill" part of a payment.</summary>
		private static readonly string S_ToBillSymbol = PaymentType.GetSymbol("A FACTURER");
	}
}
