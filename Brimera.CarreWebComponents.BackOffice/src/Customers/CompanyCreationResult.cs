using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Resultat du passage d'un <see cref="CustomerAccountLine"/> en societe.
/// <see cref="Error"/> porte le message d'erreur eventuel.
/// </summary>
public sealed record CompanyCreationResult (Customer? Customer, string? Error, bool IdentifiersIncomplete)
{

}
