/*
 * Turns an order's deposits and net into the payment label shown.
 */
namespace Brimera.Objects
{
	public static class OpenCustomerOrderPaymentStates
	{
		// ==================== États de paiement affichés ====================

		public const string ToPay = "À PAYER";
		public const string Deposit = "ACOMPTE";
		public const string Paid = "SOLDÉE";

		/// <summary>
		/// Net is checked first: net 0 with deposits 50 gives Paid, and net 20 with deposits 50
		/// gives Deposit.
		/// </summary>
		public static string Get(decimal deposits, decimal net)
		{
			if (net <= 0m) return Paid;
			if (deposits > 0m) return Deposit;
			return ToPay;
		}
	}
}
