/*
 * Two path constants whose values lack the Pending of their names:
 * "/OrderPreparationPrinterDocument/OrderPreparationPrinterDocument" and its plural.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiOrderPreparationPrinterDocumentRoutes
    {
        public const string Scope = "/OrderPreparationPrinterDocument/";
        public const string PendingOrderPreparationPrinterDocument = Scope + "OrderPreparationPrinterDocument";
        public const string PendingOrderPreparationPrinterDocuments = Scope + "OrderPreparationPrinterDocuments";
    }
}
