namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport.Resources
{
    /// <summary>Ancre de localisation du processus d’import de carte.</summary>
    public sealed class MenuImportText;
}
