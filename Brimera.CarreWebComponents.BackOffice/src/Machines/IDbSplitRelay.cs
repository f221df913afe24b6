namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>Relais des demandes d'archivage de la base (découpage jusqu'à un mois).</summary>
public interface IDbSplitRelay
{
    Task<bool> CanRequestAsync();

    Task<DbSplitState?> GetStateAsync();

    Task<DbSplitOutcome> RequestAsync(DateTime until);
}
