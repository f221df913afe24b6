using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Brands
{
    /// <summary>
    /// The icons the brand list names: back, add, and the empty-list picture.
    /// </summary>
    public static class ExtSvgLib
    {
        public const string IcoMenuBack = Icons.Material.Filled.ArrowBack;
        public const string IcoPlus = Icons.Material.Filled.Add;
        public const string IcoNotExists = Icons.Material.Filled.SearchOff;
    }
}
