namespace Brimera.TechnicalServices;

/// <summary>
/// Document page size options.
/// </summary>
public enum PdfPageSize
{
	/// <summary>
	/// Page size names follow the standard paper formats.
	/// </summary>
	A4,
	A5,
	Letter,
	Legal
}

/// <summary>
/// Document page orientation options.
/// </summary>
public enum PdfPageOrientation
{
	Portrait,
	Landscape
}

/// <summary>
/// Horizontal alignment options for text blocks.
/// </summary>
public enum PdfAlignment
{
	Left,
	Center,
	Right,
	Justify
}

/// <summary>
/// Bullet style options for lists.
/// </summary>
public enum PdfListStyle
{
	/// <summary>
	/// Selects how list items are marked: bullets, digits, letters or Roman numerals.
	/// </summary>
	Bullet,
	Number,
	LetterLower,
	LetterUpper,
	RomanLower,
	RomanUpper
}
