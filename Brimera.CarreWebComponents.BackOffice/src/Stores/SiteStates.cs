namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>État de la lecture du stock d'un site.</summary>
public enum StockSiteState
{
    Queued,
    Running,
    Done,
    Offline,
    Unavailable,
    Failed,
}

/// <summary>État de la lecture des commandes d'un site de production.</summary>
public enum FactorySiteState
{
    Pending,
    Waiting,
    Loading,
    Running,
    Done,
    Offline,
    Failed,
}

/// <summary>Nature d'une ligne de la matrice des commandes.</summary>
public enum FactoryOrderRowKind
{
    Product,
    Configuration,
    WeightConfiguration,
}
