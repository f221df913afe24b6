namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Récupère le contexte de caisse pour l'outil IA.
/// </summary>
public interface IPosSession
{
    /// <returns>le contexte, ou <c>null</c> s'il est insuffisant.</returns>
    Task<PosContext?> ReadAsync();
}
