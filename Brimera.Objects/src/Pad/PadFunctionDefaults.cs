/*
 * Supplies per-function defaults for the pad function tiles: whether a tile shows, its French
 * label, its colour code and a display order. Each method is a switch over EPadFunction with a
 * fallback for unlisted values, so a member without a case gets its enum name as label and the
 * shared fallback colour. Order lists the same nine functions that Label names.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Pad
{
	/// <summary>
	/// Default label and color associated with each function shortcut tile.
	/// </summary>
	public static class PadFunctionDefaults
	{
		/// <summary>
		/// Whether the function tile is shown by default.
		/// </summary>
		public static bool IsShownByDefault(EPadFunction function)
		{
			// BackOffice and CartRequests are the only functions hidden by default; any other
			// value, listed or not, is shown.
			switch (function)
			{
				case EPadFunction.BackOffice:
				case EPadFunction.CartRequests:
					return false;
				default:
					return true;
			}
		}

		public static string Label(EPadFunction function)
		{
			switch (function)
			{
				case EPadFunction.PendingSalesOrders:
					return "Commandes en cours";
				case EPadFunction.Pay:
					return "Encaisser";
				case EPadFunction.PrintNote:
					return "Imprimer note";
				case EPadFunction.ClosedSalesOrders:
					return "Ventes terminées";
				case EPadFunction.NewLimonadeSalesOrder:
					return "Vente limonade";
				case EPadFunction.NewDirectSalesOrder:
					return "Vente directe";
				case EPadFunction.ClaimNextLevel:
					return "Réclamer suite";
				case EPadFunction.BackOffice:
					return "Back office";
				case EPadFunction.CartRequests:
					return "Voir les demandes";
			}

			// Unlisted functions fall back on their enum name, so a value without a case shows its
			// identifier as the label.
			return function.ToString();
		}

		public static string Color(EPadFunction function)
		{
			switch (function)
			{
				case EPadFunction.PendingSalesOrders:
					return "#6495ed";
				case EPadFunction.Pay:
					return "#008000";
				case EPadFunction.PrintNote:
					return "#ff8c00";
				case EPadFunction.NewLimonadeSalesOrder:
					return "#ffd700";
				case EPadFunction.NewDirectSalesOrder:
					return "#00008b";
				case EPadFunction.ClosedSalesOrders:
					return "#006400";
				case EPadFunction.ClaimNextLevel:
					return "#b22222";
				case EPadFunction.BackOffice:
					return "#00008b";
			}

			// CartRequests has no case and gets this fallback, the same code as
			// PendingSalesOrders; NewDirectSalesOrder and BackOffice also share one value.
			return "#6495ed";
		}

		/// <summary>
		/// Preferred display order of the functions.
		/// </summary>
		public static readonly IReadOnlyList<EPadFunction> Order = new List<EPadFunction>()
		{
			EPadFunction.ClosedSalesOrders,
			EPadFunction.Pay,
			EPadFunction.PrintNote,
			EPadFunction.NewLimonadeSalesOrder,
			EPadFunction.NewDirectSalesOrder,
			EPadFunction.PendingSalesOrders,
			EPadFunction.ClaimNextLevel,
			EPadFunction.BackOffice,
			EPadFunction.CartRequests,
		};
	}
}
