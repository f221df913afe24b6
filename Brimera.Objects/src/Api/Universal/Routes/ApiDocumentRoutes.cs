/*
 * Route constants for order and receipt documents, each "/Document/" plus the constant's name,
 * e.g. CheckOrderDocument is "/Document/CheckOrderDocument".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiDocumentRoutes
    {
        public const string Scope = "/Document/";
        public const string OrderDocument = Scope + "OrderDocument";
        public const string CheckOrderDocument = Scope + "CheckOrderDocument";
        public const string UpdateOrderDocument = Scope + "UpdateOrderDocument";
        public const string ReceiptDocument = Scope + "ReceiptDocument";
        public const string GetReceiptDocument = Scope + "GetReceiptDocument";
    }
}
