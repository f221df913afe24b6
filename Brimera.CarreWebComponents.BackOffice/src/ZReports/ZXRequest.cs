/*
 * Builds an X/Z report request for one cash drawer and report number, sent from the server machine
 * under a fixed web user login; a null report number becomes an empty string.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
	/// <summary>Request builders of the page.</summary>
	public static class ZXRequest
	{
		public static ZReportRequest Create(string serverMachineName, string cashDrawerCode, string reportNumber) => new() { ZReportType = EZReportType.XZReport, CashDrawerCode = cashDrawerCode, ReportNumber = reportNumber ?? string.Empty, RequestUserLogin = "WebUser", RequestPosMachineName = serverMachineName };
	}
}
