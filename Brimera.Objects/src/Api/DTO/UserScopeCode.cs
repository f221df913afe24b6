namespace Brimera.Objects.api.DTO
{
	/// <summary>
	/// Values are explicit and start at 1, so the default 0 matches no scope; keep each number
	/// fixed, since stored or transmitted codes depend on it.
	/// </summary>
	public enum UserScopeCode
	{
		SalesOrder_Read = 1,
		Products_Read = 2,
		Products_Write = 3,
		Customers_Read = 4,
		Customers_Write = 5,
		SystemConfig_Read = 6,

		// Back-of-the-house (BOH) business management
		BusinessManagement = 7,

		// Back-office sections
		BackOffice_Direct = 8,
		BackOffice_SeatingPlan = 9,
		BackOffice_Dashboard = 10,
		BackOffice_Stats = 11,
		BackOffice_Reports = 12,
		BackOffice_TicketSearch = 13,
		BackOffice_Customers = 14,
		BackOffice_Products = 15,
		BackOffice_MenuManager = 16,
		BackOffice_Followup = 17,

		// Branding section
		BackOffice_BrandManager = 18,

		// Admin DB Explorer
		BackOffice_DataExplorer = 19,

		// Universal access
		Universal = 20,

		// Till configuration from the back office
		Config_Edit = 21
	}
}
