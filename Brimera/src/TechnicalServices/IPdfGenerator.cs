namespace Brimera.TechnicalServices;

/// <summary>
/// Interface for PDF document generation.
/// </summary>
public interface IPdfGenerator
{
	/// <summary>
	/// Generates a PDF document from the provided template model.
	/// </summary>
	/// <param name="documentModel">PDF document model with sections and styling</param>
	/// <returns>Stream containing the generated PDF</returns>
	Stream GeneratePdf(PdfDocumentModel documentModel);
}
