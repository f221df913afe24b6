/*
 * Names the tabs of the open customer order list and decides whether a list item belongs to a tab
 * or matches the search text. Most tabs delegate to the item's own state or date properties.
 */
using System;
using Brimera.Objects.Services;

namespace Brimera.Objects
{
	public static class OpenCustomerOrderTabs
	{
		// ==================== Onglets de la liste ====================

		public const string All = "ALL";
		public const string Today = "TODAY";
		public const string Past = "PAST";
		public const string ToPrepare = "TOPREPARE";
		public const string Ready = "READY";
		public const string ToSettle = "TOSETTLE";
		public const string Old = "OLD";
		public const string Deposit = "DEPOSIT";
		public const string Cancelled = "CANCELLED";

		public static bool Matches(OpenCustomerOrderListItem item, string tab, DateTime today)
		{
			// Any tab without a case of its own, All and null included, keeps every item.
			switch (tab)
			{
				case Today: return item.IsToday(today);
				case Past: return item.IsPast(today);
				case ToPrepare: return item.IsToPrepare;
				case Ready: return item.IsReady;
				// An order is still to settle only while its net is above zero.
				case ToSettle: return item.Net > 0m;
				case Old: return item.IsOld(today);
				case Deposit: return item.HasDeposit;
				default: return true;
			}
		}

		public static bool MatchesText(OpenCustomerOrderListItem item, string text)
		{
			// A null item never matches, and the text is searched in the order name, customer
			// name, login and comment.
			return item != null && CustomerOrderSearch.Matches(text, item.OrderName, item.CustomerName, item.CustomerLogin, item.Comment);
		}
	}
}
