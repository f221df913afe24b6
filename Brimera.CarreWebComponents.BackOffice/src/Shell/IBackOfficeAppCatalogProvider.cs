namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Catalogue des applications propre à l'hôte.</summary>
public interface IBackOfficeAppCatalogProvider
{
    BackOfficeAppCatalog Catalog { get; }
}
