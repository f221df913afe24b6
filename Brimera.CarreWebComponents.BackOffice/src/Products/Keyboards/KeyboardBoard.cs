using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Products.Keyboards
{
    /// <summary>
    /// The selling keyboards of the back office: the standard one and the 36 alternates, in the order
    /// of <see cref="ProductPageOptions.GetProductPagesTypeNames"/>.
    /// </summary>
    public static class KeyboardBoard
    {
        public static readonly EProductPageType[] S_KeyboardTypes =
            [EProductPageType.Standard, .. Enumerable.Range(1, 36).Select(n => Enum.Parse<EProductPageType>("Alternate" + n))];
    }
}
