using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	public static class OpenCustomerOrderPreparation
	{
		// ==================== État de préparation ====================
		//
		// L'état de la commande est le moins avancé de ceux de ses lignes
		// qui en ont un. La commande est prête quand cet état a atteint
		// l'étape Prepared.

		private static int Rank(int sendStatus)
		{
			switch ((ESendStatus)sendStatus)
			{
				case ESendStatus.ToSend: return 0;
				case ESendStatus.Sended: return 1;
				case ESendStatus.Requested: return 2;
				case ESendStatus.Preparing: return 3;
				case ESendStatus.Prepared: return 4;
				case ESendStatus.Ready: return 5;
				case ESendStatus.Shipped: return 6;
				default: return -1;
			}
		}

		public static int? Get(IEnumerable<int> lineSendStatuses)
		{
			// Statuses outside the known steps are dropped so they cannot pull the order back to
			// the least advanced state.
			var statuses = (lineSendStatuses ?? Enumerable.Empty<int>()).Where(s => Rank(s) >= 0).ToList();
			// Null or empty input, or only unknown statuses, gives no preparation state.
			if (statuses.Count == 0) return null;

			// Least advanced known step wins, e.g. lines at Preparing and Ready give Preparing.
			return statuses.OrderBy(Rank).First();
		}

		public static bool IsReady(int? sendStatus)
		{
			// Prepared, Ready and Shipped all count as ready.
			return sendStatus.HasValue && Rank(sendStatus.Value) >= Rank((int)ESendStatus.Prepared);
		}

		public static string GetCaption(int? sendStatus)
		{
			if (!sendStatus.HasValue) return "—";

			switch ((ESendStatus)sendStatus.Value)
			{
				case ESendStatus.ToSend: return "À ENVOYER";
				case ESendStatus.Sended: return "ENVOYÉE";
				case ESendStatus.Requested: return "RÉCLAMÉE";
				case ESendStatus.Preparing: return "EN PRÉPARATION";
				case ESendStatus.Prepared: return "PRÉPARÉE";
				case ESendStatus.Ready: return "PRÊTE";
				case ESendStatus.Shipped: return "LIVRÉE";
				default: return "—";
			}
		}
	}
}
