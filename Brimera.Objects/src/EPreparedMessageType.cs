using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. The values 0 to 18 follow the declared order.
/// </summary>
[DataContract(Name = "PreparedMessageType")]
public enum EPreparedMessageType
{
    [EnumMember]
    CustomerDisplay,
    [EnumMember]
    FactoryPrinter,
    [EnumMember]
    ProofName,
    [EnumMember]
    AnomalyReason,
    [EnumMember]
    CashMissingReason,
    [EnumMember]
    CashExcedentReason,
    [EnumMember]
    FreeReason,
    [EnumMember]
    NegativeSalesOrderReason,
    [EnumMember]
    CancelSalesOrderReason,
    [EnumMember]
    EndOfServiceComment,
    [EnumMember]
    CashBookItemOutCategory,
    [EnumMember]
    CashBookItemInCategory,
    [EnumMember]
    Location,
    [EnumMember]
    ProductFamily,
    [EnumMember]
    UsualMail,
    [EnumMember]
    MovementStockOut,
    [EnumMember]
    MovementStockIn,
    [EnumMember]
    LostSalesOrderReason,
    /// <summary>
    /// DiscountReason is 18; QuestionAnswer, 19, is the last value.
    /// </summary>
    [EnumMember]
    DiscountReason,
    [EnumMember]
    QuestionAnswer,
    // The back office's name for the discount reasons.
    ReasonDiscountSystem = DiscountReason,
    // The till's names for the reasons it asks: offering, discounting, cancelling (an order, a line, a
    // line already sent to the kitchen), a refund ticket, an order declared lost.
    Offert = FreeReason,
    FreeOrder = FreeReason,
    Remise = DiscountReason,
    DiscountOrder = DiscountReason,
    CancelOrder = CancelSalesOrderReason,
    Cancellation = CancelSalesOrderReason,
    KitchenCancellation = CancelSalesOrderReason,
    RefundATicket = NegativeSalesOrderReason,
    Order_Declared_Lost_Motive = LostSalesOrderReason,
}
