/*
 * Empty type that serves as the resource key for IStringLocalizer<QuotationsText>.
 */
namespace Brimera.CarreWebComponents.BackOffice.Quotations.Resources
{
    public sealed class QuotationsText
    {
        public QuotationsText()
        {
        }
    }
}
