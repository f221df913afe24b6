namespace Brimera.Objects
{
	/// <summary>
	/// Mouvement comptable d'une carte cadeau.
	/// </summary>
	public static class GcrTransactionRules
	{
		/// <summary>Vrai si la ligne compte comme mouvement comptable.</summary>
		public static bool IsCounted(int detailFlags, int? transmissionChannel)
		{
			// Gift card lines, lines outside sales and transmission channel 2 are not counted; a
			// null channel is counted.
			return !SalesOrderDetail.xFlagsGiftCard(detailFlags)
				&& !SalesOrderDetail.xFlagsGetOffSales(detailFlags)
				&& transmissionChannel != 2;
		}
	}
}
