namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Colonnes choisies par jeu de données de l'analyse.</summary>
public interface IStatsColumnStore
{
    Task<IReadOnlyList<string>?> GetAsync(string dataSetKey);

    Task SetAsync(string dataSetKey, IReadOnlyList<string> columnKeys);
}

/// <summary>Disposition enregistrée du tableau de bord (lignes de <see cref="StatsBoardLayout"/>).</summary>
public interface IStatsBoardLayoutStore
{
    Task<IReadOnlyList<string>?> GetAsync();

    Task SetAsync(IReadOnlyList<string> layout);
}

/// <summary>Saisies du gérant (charges, objectifs) de l'établissement.</summary>
public interface IManagerInputsStore
{
    Task<ManagerInputs?> GetAsync();

    Task<bool> SaveAsync(ManagerInputs inputs);
}
