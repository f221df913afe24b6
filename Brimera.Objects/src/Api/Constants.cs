/*
 * Shared string constants: one role name, three callback names and two event names. They are
 * static readonly rather than const, so other assemblies read their values at runtime instead of
 * compiling the text in.
 */
namespace Brimera.Objects.api
{
    public static class Constants
    {
        public static readonly string USER_ROLE_ADMIN = "Administrator";

        public static readonly string CALLBACK_NAME_CART_DOCUMENT = "PostCartDocument";
        public static readonly string CALLBACK_NAME_ORDER_DOCUMENT = "PostOrderDocument";
        public static readonly string CALLBACK_NAME_RECEIPT_DOCUMENT = "PostReceiptDocument";
        public static readonly string EVENT_NAME_ORDER = "OrderEvent";
        public static readonly string EVENT_NAME_PRODUCT = "ProductEvent";
    }
}
