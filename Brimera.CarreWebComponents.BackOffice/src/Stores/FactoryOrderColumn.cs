namespace Brimera.CarreWebComponents.BackOffice.Stores
{
    /// <summary>
    /// Column of the composition table: its title and its PDF wording.
    /// </summary>
    public sealed record FactoryOrderColumn(string Title, string PdfTitle);
}
