namespace Brimera.TechnicalServices;

/// <summary>
/// Holds the till selected for this session; sales creation reads PosMachineId and the preparation
/// and payment settings from here.
/// </summary>
public interface IPosMachineContext
{
	// ID of POS Machine to use when creating new sales
	string PosMachineId { get; }

	// Name of POS Machine to display in UI for user information
	string PosMachineName { get; }

	/// <summary>
	/// Sets the POS machine context for sales creation
	/// </summary>
	/// <param name="posMachineId">POS machine ID</param>
	/// <param name="posMachineName">POS machine name</param>
	void SetPosMachineId(string? posMachineId, string posMachineName);

	/// <summary>
	/// Checks if a valid POS machine ID has been set (not empty and not default Guid)
	/// </summary>
	/// <returns>true if POS machine ID is set and valid</returns>
	bool IsPosMachineIdSet();

	// Index to use for the next new SalesOrder
	int SalesOrderIndex { get; set; }

	// Number of days after which SalesOrderIndex will reset to 1 (0 = no reset)
	// When 0, index keeps growing forever until reconnection
	int ResetSalesOrderIndexDay { get; set; }

	/// <summary>
	/// Configuration read from PosMachine
	/// </summary>
	bool UseEmbeddedPrinter { get; }
	/// <summary>
	/// Values are taken from the PosMachine configuration; the property names stand as the contract
	/// exposes them.
	/// </summary>
	string PreparationProfilId { get; }
	string DefaultSalesTypeName { get; }
	/// <summary>
	/// Kept as one raw string holding the till's custom payment types.
	/// </summary>
	string CustomPaymentTypes { get; }
}
