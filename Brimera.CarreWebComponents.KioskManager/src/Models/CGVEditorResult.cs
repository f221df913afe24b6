/*
 * Holds the values confirmed in the editor and is handed to the callback through Valid. Each
 * property starts as an empty string, so an unset field reads as empty, not null.
 */
namespace Brimera.CarreWebComponents.KioskManager.Models
{
	public class CGVEditorResult
	{
		public string DirectorName { get; set; } = string.Empty;
		public string CGVTextFR { get; set; } = string.Empty;
		public string CGVTextEN { get; set; } = string.Empty;
		public string CGVTextES { get; set; } = string.Empty;
		public string CGVTextDE { get; set; } = string.Empty;
		public string OriginMeetFR { get; set; } = string.Empty;
		public string OriginMeetEN { get; set; } = string.Empty;
		public string OriginMeetES { get; set; } = string.Empty;
		public string OriginMeetDE { get; set; } = string.Empty;
	}
}
