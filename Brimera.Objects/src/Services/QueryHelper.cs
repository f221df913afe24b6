/*
 * Holds the values that query code compares against the database columns named in the section
 * headings, such as sales order status, document type, payment type and the flag fields. Every
 * member is a public static field rather than const or readonly, so any code can reassign one and
 * change it for every later reader.
 */
namespace Brimera.Objects.Services;

/// <summary>
///     Helper centralisant les constantes utilisees par les requetes courantes.
/// </summary>
public static class QueryHelper
{
    // ========== Types ==========
    public static int ProductType_GiftCard = 6;

    // ========== Valeurs numeriques ==========

    public static int Zero = 0;

    // ========== Statuts Document (DBA_SALESORDER.Status) ==========

    public static int Status_Null = 10;
    /// <summary>
    /// Status values are not in the numeric order they are declared in: Status_Null is 10 and
    /// Status_Dummy is -1. A query must match these exact values, not a numeric range.
    /// </summary>
    public static int Status_New = 0;
    public static int Status_Started = 2;
    public static int Status_Dummy = -1;
    public static int Status_Archived = 8;
    public static int Status_Closed = 7;
    public static int Status_Canceled = 9;

    // ========== Statuts Encaissement (DBA_GUIDE.CashInStatus) ==========

    public static int CashInStatus_Paid = 3;

    public static int CashInStatus_Free = 5;

    // ========== Types de document (DBA_SALESORDER.DocumentType) ==========
    public static string DocumentType_Transaction = "Transaction";
    public static string DocumentType_CommandeClient = "Commande client";
    public static string DocumentType_CommandeFournisseur = "Commande fournisseur";
    public static string DocumentType_Ticket = "Ticket";
    public static string DocumentType_Note = "Note";
    public static string DocumentType_Perte = "Perte";
    public static string DocumentType_CarteCadeau = "Carte cadeau";

    // ========== Types de commande (DBA_SALESORDER.SalesOrderType) ==========

    public static string SalesOrderType_Tresorie = "Tresorie";
    public static string SalesOrderType_Vente = "Vente";
    public static string SalesOrderType_Reservation = "Reservation";
    public static string SalesOrderType_Annulation = "Annulation";
    /// <summary>
    /// This value contains an accented character, so under ordinal comparison a stored value must
    /// use that same character to compare equal.
    /// </summary>
    public static string SalesOrderType_SelfOrder = "Commande à table";
    public static string SalesOrderType_Supplier = "Fournisseur";
    public static string SalesOrderType_Dummy = "Dummy";

    // ========== Modes de paiement (DBA_SALESORDER.PaymentType) ==========
    public static string PaymentType_CL = "CL";
    public static string PaymentType_AVOIR = "AVOIR";
    public static string PaymentType_A_FACTURER = "A FACTURER";
    public static string PaymentType_ESP = "ESP";

    public static bool Value_False = false;
    public static bool Value_True = true;
    public static DateTime DateTime_AppOrigin = new DateTime(2000, 1, 1);
    public static DateTime? DateTime_Null = null;
    /// <summary>
    /// Decimal_Zero_N is a nullable decimal that holds 0, not null. A comparison against it does
    /// not match values that are null.
    /// </summary>
    public static decimal? Decimal_Zero_N = 0;
    public static decimal Decimal_Zero = 0;
    public static string String_Null = null;
    /// <summary>
    /// Each SalesOrderDetailFlags value is a distinct power of two from 1 to 128, with None as 0,
    /// so they combine with bitwise OR and are tested with AND. For example, GiftCard | OneUnit is
    /// 32 + 16 = 48, and 48 &amp; 32 is nonzero.
    /// </summary>
    public static int SalesOrderDetailFlags_ContainsProductVouchers = 128;
    public static int SalesOrderDetailFlags_ContainsTaxRatePart = 1;
    public static int SalesOrderDetailFlags_GiftCard = 32;
    public static int SalesOrderDetailFlags_IsBarDistributorBinding = 2;
    public static int SalesOrderDetailFlags_LineMode = 4;
    public static int SalesOrderDetailFlags_None = 0;
    public static int SalesOrderDetailFlags_OffSales = 64;
    public static int SalesOrderDetailFlags_OneUnit = 16;
    public static int SalesOrderDetailFlags_SpecialOfferApplied = 8;
    public static int SendStatus_Sended = 1;
    public static int SendStatus_Requested = 2;
    public static int SendStatus_Preparing = 3;
    public static int SendStatus_Ready = 4;
    public static int SendStatus_Shipped = 5;

    // ========== Flags de produit (DBA_ARTICLE.Flags) ==========

    /// <summary>
    ///     Produit hors ventes
    /// </summary>
    public static int ProductFlags_OffSales = 2;

    /// <summary>
    ///     Produit eligible aux tickets restaurant
    /// </summary>
    public static int ProductFlags_TicketRestaurant = 524288;

    // ========== Flags de document (DBA_SALESORDER.Flags) ==========

    public static int SalesOrderFlags_CheckPurge = 2048;

    /// <summary>
    /// Customer status values are not in declaration order: Validated is 1 while Processing is 2,
    /// so a numeric range does not follow the listed sequence.
    /// </summary>
    public static int Customer_Status_New = 0;
    public static int Customer_Status_Processing = 2;
    public static int Customer_Status_Validated = 1;
    public static int Customer_Status_Obsolete = 5;
}
