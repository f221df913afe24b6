namespace Brimera.CarreWebComponents.BackOffice.Components;

/// <summary>
/// Remise d'un fichier produit par le back-office (export, PDF) à l'utilisateur.
/// </summary>
public interface IFileDelivery
{
    Task DeliverAsync(string fileName, byte[] content, string contentType,
        CancellationToken cancellationToken = default);
}
