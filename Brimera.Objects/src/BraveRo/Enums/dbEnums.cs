/*
 * Enumerations for devices, operations, results and statuses, holding no logic, only named integer
 * values. Members without an explicit number follow the C# default: the first is 0 and each later
 * one is one more than the member before it.
 */
namespace BraveRo.Enums
{
	public enum DeviceStatus
	{
		NONE,
		OK,
		DISABLED,
		DISCONNECTED,
		ERROR
	}

	public enum DeviceType
	{
		NONE,
		COIN,
		BILL,
		CTRL
	}

	public enum HttpMethodType
	{
		GET,
		HEAD,
		POST,
		PUT,
		DELETE,
		CONNECT,
		OPTIONS,
		TRACE,
		PATCH
	}

	public enum LogsLevel
	{
		INFO,
		WARN,
		ERROR
	}

	/// <summary>
	/// MaintStatus has no NONE member, so its OK is 0, while DeviceStatus.OK is 1; the two cannot
	/// be converted into each other by number.
	/// </summary>
	public enum MaintStatus
	{
		OK,
		CLEAN,
		KIT,
		EXPIRED
	}

	public enum OperationDestination
	{
		NONE,
		VAULT,
		EXIT
	}

	public enum OperationFailReason
	{
		NONE,
		NO_CHANGE,
		TIMEOUT,
		RCS_KO,
		DB_NOT_SYNC,
		DOOR_OPEN,
		ERROR,
		/// <summary>
		/// CRITICAL_TIMEOUT is fixed at 255, apart from the run NONE = 0 to ERROR = 6, so members
		/// added above it do not change its value.
		/// </summary>
		CRITICAL_TIMEOUT = 255
	}

	public enum OperationState
	{
		NONE,
		STARTING,
		IN_PROGRESS,
		CANCELING,
		FINISHED,
		CANCELED,
		FAILED,
		NOT_FOUND
	}

	public enum OperationType
	{
		NONE,
		SALE,
		DISPENSE,
		ACCEPT,
		CHANGE,
		RECYCLERS_REFILL,
		RECYCLERS_DRAIN,
		RECYCLERS_EMPTY,
		VAULT_EMPTY
	}

	/// <summary>
	/// Options starts at SALE = 0 and lists its members in a different order from OperationType:
	/// Options.ACCEPT is 1 while OperationType.ACCEPT is 3, so the numbers of the two enums do not
	/// line up.
	/// </summary>
	public enum Options
	{
		SALE,
		ACCEPT,
		DISPENSE,
		CHANGE,
		REFILL,
		DRAIN,
		EMPTY,
		VAULT_EMPTY,
		DIAGNOSTIC
	}

	public enum Result
	{
		NONE,
		OK,
		OK_DEVICE_RECOVERY_OK,
		/// <summary>
		/// Explicit values restart the count. Here WARN_COIN_INHIBITED_COIN becomes 2101 and the
		/// run ends at 2104. The bill block that follows runs from 2200 to WARN_BILL_VAULT_FULL at
		/// 2208.
		/// </summary>
		WARN_COIN_REJECT_COIN = 2100,
		WARN_COIN_INHIBITED_COIN,
		WARN_COIN_VALIDATION_TIMEOUT,
		WARN_COIN_ESCROW_CYCLE_FINISHED,
		WARN_COIN_DISKMOTOR_OVERCURRENT,
		WARN_BILL_VALIDATION_FAIL = 2200,
		WARN_BILL_TRANSPORT_PROBLEM,
		WARN_BILL_INHIBITED,
		WARN_BILL_PULLED_BACKWARDS,
		WARN_BILL_TAMPER,
		WARN_BILL_OPTO_FRAUD_DETECTED,
		WARN_BILL_STRING_FRAUD_DETECTED,
		WARN_BILL_REFUND_NOT_GUARANTEED,
		WARN_BILL_VAULT_FULL,
		WARN_DEVICE_RECOVERING = 2300,
		WARN_FRONT_DOOR_STATE = 2301,
		/// <summary>
		/// Warnings use the 2100 to 2301 range and errors use 3100 to 3399, so the value alone
		/// tells the two kinds apart.
		/// </summary>
		ERR_COIN_CREDIT_SENSOR_TIMEOUT = 3100,
		ERR_COIN_2ND_CLOSE_COIN_ERROR = 3101,
		ERR_COIN_CREDIT_SENSOR_NOT_READY = 3102,
		ERR_COIN_CREDIT_SENSOR_BLOCKED = 3103,
		ERR_COIN_ACCEPT_GATE_OPEN_NOT_CLOSED = 3104,
		ERR_COIN_ACCEPT_GATE_CLOSED_NOT_OPEN = 3105,
		ERR_COIN_DOUBLE_SIGNAL_COIN_EXIT = 3106,
		ERR_COIN_DISK_STALLED = 3107,
		ERR_COIN_EXTERNAL_LIGHT = 3108,
		ERR_COIN_VALIDATION_SENSOR_BLOCKED = 3109,
		ERR_COIN_RETURN_MECH_ACTIVATED = 3110,
		ERR_COIN_TRASHCYCLE_TIMEOUT = 3111,
		ERR_COIN_INCONSISTENT_RECYCLER = 3112,
		ERR_BILL_JAMMED_TRANSP_UM = 3200,
		ERR_BILL_JAMMED_STACKER = 3201,
		ERR_BILL_STACKER_FAULTY = 3202,
		ERR_BILL_STACKER_JAMMED = 3203,
		ERR_BILL_JAMMED_TRANSP_SM = 3204,
		ERR_BILL_ANTI_STR_MECH_FAULTY = 3205,
		ERR_BILL_ESCROW_EMPTY = 3206,
		ERR_BILL_ROUTE_FAILED = 3207,
		ERR_BILL_ERROR_STATE = 3208,
		ERR_BILL_DISPENSE_FAILED = 3209,
		ERR_RC_UNEXPECTED_QTY = 3300,
		ERR_RC_POLL_FAILED = 3301,
		ERR_DEVICE_FATAL_ERROR = 3302,
		ERR_BELT_MOTOR_ERROR = 3303,
		ERR_SORTER_MOTOR_ERROR = 3304,
		ERR_RC_OUT_BLOCKED = 3305,
		ERR_COMMUNICATION = 3399
	}

	public enum StatusCode
	{
		NONE,
		OK,
		NOT_FOUND,
		BUSY,
		INSUFFICIENT_CASH,
		RECYCLERS_REFERENCE_LEVELED,
		COIN_ACCEPTOR_ERROR,
		SETTINGS_RECYCLER_NOT_EMPTY,
		SETTINGS_MAX_RECYCLERS_ALLOWED,
		ERROR,
		COINS_VAULT_PROBLEM
	}

	public enum Test
	{
		NONE,
		PAYIN_LED,
		PAYOUT_MOTOR,
		COLLECT_MOTOR,
		SORTER_MOTOR,
		ACCEPT_COINS,
		ACCEPT_BILLS,
		OPEN_TRASHDOOR,
		DISPENSE_COIN1,
		DISPENSE_COIN2,
		DISPENSE_COIN3,
		DISPENSE_COIN4,
		DISPENSE_COIN5,
		DISPENSE_COIN6,
		DISPENSE_COIN7,
		DISPENSE_COIN8,
		DISPENSE_BILL1,
		DISPENSE_BILL2
	}

	public enum WsStatus
	{
		NONE,
		REBOOT,
		SHUTDOWN
	}
}
