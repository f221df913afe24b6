namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>D'où une application du back-office tire ses données.</summary>
public enum BackOfficeDataSource
{
    /// <summary>Aucune donnée (accueil).</summary>
    None,
    /// <summary>La configuration de la caisse, lue par l'API Brimera.</summary>
    PosConfiguration,
    /// <summary>Les chiffres en cours de la caisse.</summary>
    PosRealtime,
    /// <summary>Le service RenriLia Plus.</summary>
    PlusApi,
    /// <summary>Le service de l'agent.</summary>
    AgentApi,
}

/// <summary>À quoi une application est rattachée : le magasin, ou la seule machine.</summary>
public enum BackOfficeScope
{
    Establishment,
    Machine,
}
