using Brimera.Objects;

namespace SelvoLio.Services
{
	/// <summary>Sélection de commande abandonnée, en attente que la caisse reçoive sa trace.</summary>
    public sealed class AbandonTraceItem
	{
		/// <summary>Quand la borne a abandonné la trace.</summary>
		public DateTimeOffset CreatedAt { get; set; }

		/// <summary>Établissement (Brimera) sur lequel l'abandon a eu lieu : une trace ne se rejoue que là-bas.</summary>
		public string? EstablishmentCode { get; set; }

		/// <summary>Trace d'abandon, IdemPotentId propre à l'abandon (AbandonTraceQueue.Add).</summary>
		public SalesOrderMobileObject Trace { get; set; } = null!;
	}
}
