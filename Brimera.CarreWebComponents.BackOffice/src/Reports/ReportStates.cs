namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Case d'un groupe de sites : aucun, une partie, ou tous ses sites cochés.</summary>
public enum GroupCheckState
{
    None,
    Some,
    All,
}

/// <summary>Raison de l'échec de la lecture d'un site (libellé « Failure_{raison} »).</summary>
public enum SiteFailure
{
    None,
    /// <summary>Le site n'a pas répondu dans le temps imparti.</summary>
    Timeout,
    /// <summary>Le site a répondu par une erreur.</summary>
    Error,
}
