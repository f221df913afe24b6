namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>D'où une application du back-office tire ses données ; une application peut en demander plusieurs.</summary>
[Flags]
public enum BackOfficeDataSource
{
    /// <summary>Aucune donnée (accueil).</summary>
    None = 0,
    /// <summary>La configuration de la caisse, lue par l'API Brimera.</summary>
    PosConfiguration = 1,
    /// <summary>Les chiffres en cours de la caisse.</summary>
    PosRealtime = 2,
    /// <summary>Le service RenriLia Plus.</summary>
    PlusApi = 4,
    /// <summary>Le service de l'agent.</summary>
    AgentApi = 8,
}

/// <summary>À quoi une application est rattachée : le magasin, ou la seule machine.</summary>
public enum BackOfficeScope
{
    Establishment,
    Machine,
}
