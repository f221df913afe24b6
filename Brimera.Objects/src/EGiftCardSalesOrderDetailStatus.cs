namespace Brimera.Objects;

/// <summary>
/// Every member has an explicit value, so the numbers stay fixed if members are reordered.
/// </summary>
public enum EGiftCardSalesOrderDetailStatus
{
    Unknown = 0,
    Valid = 1,
    Invalided = 2,
    Used = 3,
    Canceled = 4,
    Obsolete = 5,
	/// <summary>
	/// ToSales stands apart at 99, away from the range 0 to 5.
	/// </summary>
	ToSales = 99,
	// Names the payment screen gives to these statuses.
	Validated = Valid,
	Invalide = Invalided,
	Use = Used,
	ValidateCanceled = Canceled,
}
