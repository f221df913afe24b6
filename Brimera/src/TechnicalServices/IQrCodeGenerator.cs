namespace Brimera.TechnicalServices;

/// <summary>
/// Interface for QR code PNG generation from text content.
/// </summary>
public interface IQrCodeGenerator
{
	/// <summary>
	/// Generates a PNG image of a QR code for the given text.
	/// </summary>
	/// <param name="content">Text to encode</param>
	/// <param name="pixelsPerModule">Pixels per QR module (default 8)</param>
	/// <returns>PNG image bytes</returns>
	byte[] GeneratePng(string content, int pixelsPerModule = 8);
}
