/*
 * Four gift-card route constants, each "/GiftCard/" plus the constant's name, e.g.
 * "/GiftCard/GiftCardTransaction".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiGiftCardRoutes
    {
        public const string Scope = "/GiftCard/";
        public const string GiftCard = Scope + "GiftCard";
        public const string GiftCardSalesOrderDetail = Scope + "GiftCardSalesOrderDetail";
        public const string GiftCardTransaction = Scope + "GiftCardTransaction";
        public const string GiftCardProduct = Scope + "GiftCardProduct";
    }
}
