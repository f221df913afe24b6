/*
 * Holds named values as plain public static fields, and nothing here computes. The values cover
 * product type, record and customer status codes, document, sales-order and payment type strings,
 * bit flags for order lines, products and orders, and send-status steps. There are also fixed
 * DateTime, decimal, bool and null values. Other code reads these fields by name instead of
 * repeating literal codes; for example, the preparation ticket helper compares SendStatus against
 * the send-step numbers.
 */
using System;
namespace Brimera.Objects.Services;
public static class QueryHelper
{
    #region Constantes

    #region Constantes Type
    public static int ProductType_GiftCard = 6;
    public static int Zero = 0;
    #endregion

    #region Constantes Status
    /// <summary>
    /// The value 10 is not used by any other status here, so it stays distinct from New (0) through
    /// Canceled (9) and from Dummy (-1).
    /// </summary>
    public static int Status_Null = 10; // Si on utilise int? comme ceci : int Status_Null = null; on obtient une erreur de Nullable.HasVallue
    public static int Status_New = 0;
    public static int Status_Started = 2;
    public static int Status_Archived = 8;
    public static int Status_Closed = 7;
    public static int Status_Canceled = 9;
    public static int Status_Dummy = -1;
    public static int CashInStatus_Paid = 3;
    #endregion

    #region Constantes Document
    public static string DocumentType_Transaction = "Transaction";
    public static string DocumentType_Ticket = "Ticket";
    public static string DocumentType_Note = "Note";
    #endregion

    #region Constantes Sales
    public static string SalesOrderType_Tresorie = "Tresorie";
    public static string SalesOrderType_Vente = "Vente";
    public static string SalesOrderType_Reservation = "Reservation";
    public static string SalesOrderType_Annulation = "Annulation";
    public static string SalesOrderType_SelfOrder = "Commande à table";
    public static string SalesOrderType_Dummy = "Dummy";
    public static string PaymentType_CL = "CL";
    public static string PaymentType_AVOIR = "AVOIR";
    public static string PaymentType_A_FACTURER = "A FACTURER";
    public static string PaymentType_ESP = "ESP";
    #endregion

    #region Constantes Boolean
    public static bool Value_False = false;
    public static bool Value_True = true;
    #endregion

    #region Constantes DateTime
    public static DateTime DateTime_AppOrigin = new DateTime(2000, 01, 01);
    /// <summary>
    /// Typed as DateTime? so it can be assigned or compared wherever a nullable date is expected.
    /// </summary>
    public static DateTime? DateTime_Null = null;
    #endregion

    #region Constantes Decimal
    /// <summary>
    /// Decimal_Zero_N is the nullable form of the zero below.
    /// </summary>
    public static decimal? Decimal_Zero_N = 0m;
    public static decimal Decimal_Zero = 0m;
    #endregion

    #region Constantes String
    public static string String_Null = null;
    #endregion

    #region Constantes SalesOrderDetailFlags
    /// <summary>
    /// Each flag is a distinct power of two from 1 to 128, so several can be stored in one int and
    /// combined or tested bitwise. For example, GiftCard (32) | OneUnit (16) is 48, and value &amp;
    /// 32 being non-zero marks a gift card.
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
    #endregion

    #region Constantes SendStatus
    /// <summary>
    /// The send steps run from 1 to 5 in order. A value below 1 means the line has not been sent
    /// yet, and a value below 2 means it has not been requested.
    /// </summary>
    public static int SendStatus_Sended = 1;
    public static int SendStatus_Requested = 2;
    public static int SendStatus_Preparing = 3;
    public static int SendStatus_Ready = 4;
    public static int SendStatus_Shipped = 5;
    #endregion

    #region Constantes ProductFlags
    public static int ProductFlags_OffSales = 2;
    #endregion

    #region Constantes SalesOrderFlags
    /// <summary>
    /// CheckPurge is the single bit 2048 of the order flags.
    /// </summary>
    public static int SalesOrderFlags_CheckPurge = 2048;
    #endregion

    #region Constantes Customer Status
    public static int Customer_Status_New = 0;
    public static int Customer_Status_Processing = 2;
    public static int Customer_Status_Validated = 1;
    public static int Customer_Status_Obsolete = 5;
    #endregion

    #endregion
}
