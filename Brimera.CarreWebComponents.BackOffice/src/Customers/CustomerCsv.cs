using System.Globalization;
using System.Text;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Construction du CSV d'export clients : entetes francais, une ligne par compte
/// de statut inferieur a 5 (<c>Status &lt; 5</c>), separateur au choix.
/// </summary>
public static class CustomerCsv
{
	/// <summary>
	/// Separateurs proposes pour le fichier assemble, index 0 = valeur par defaut (tabulation).
	/// </summary>
	public static readonly string[] Separators = ["\t", ",", ";"];

	/// <summary>
	/// Nom du fichier : EXPORT_CLIENTS_YYYYMMDDHHMMSS.csv.
	/// </summary>
	public static string FileName(DateTime now) =>
		$"EXPORT_CLIENTS_{now:yyyyMMddHHmmss}.csv";

	/// <summary>
	/// Genere le CSV : BOM UTF-8 (Excel) suivi des lignes. Les comptes au statut >= 5
	/// sont ignores. Les cellules sont separees par le separateur choisi.
	/// </summary>
	public static byte[] Build(IEnumerable<CustomerAccountLine> lines, string separator)
	{
		// Dates are formatted with the French culture, for example 25/12/2024 14:30:00.
		var culture = CultureInfo.GetCultureInfo("fr-FR");
		var sb = new StringBuilder();
		sb.AppendLine(string.Join(separator, S_Headers));
		foreach (var line in lines.Where(static line => line.Status < 5))
		{
			// The cell order must match S_Headers. The account number, phones and postal code are
			// always quoted, whatever they contain.
			var cells = new[]
			{
				Cell($"{line.AccountNumber}", separator, true),
				line.CreateDate.ToString(culture),
				Cell(line.Login, separator), Cell(line.Email1, separator), Cell(line.Email2, separator),
				Cell(line.LastName, separator), Cell(line.FirstName, separator), Cell(line.Gender, separator),
				Cell($"{line.Phone1}", separator, true),
				Cell($"{line.Phone2}", separator, true),
				Cell(line.PrimaryAddressLine1, separator), Cell(line.PrimaryAddressAdditionalInfo, separator),
				Cell($"{line.PrimaryAddressPostalCode}", separator, true),
				Cell(line.PrimaryAddressCity, separator), Cell(line.Description, separator)
			};
			sb.AppendLine(string.Join(separator, cells));
		}
		// The BOM (EF BB BF, 3 bytes) is copied once at the start. The body is encoded without a
		// preamble, so the total length is 3 plus the body length.
		var bom = new UTF8Encoding(true).GetPreamble();
		var body = new UTF8Encoding(false).GetBytes(sb.ToString());
		var content = new byte[bom.Length + body.Length];
		var offset = 0;
		bom.CopyTo(content, offset); offset += bom.Length;
		body.CopyTo(content, offset);
		return content;
	}

	/// <summary>Met en forme une cellule : texte prefixe d'une apostrophe s'il commence comme une formule, guillemets si besoin.</summary>
	private static string Cell(string? value, string separator, bool quoted = false)
	{
		var text = value ?? string.Empty;
		// A leading =, +, -, @, tab or carriage return gets an apostrophe so a spreadsheet shows
		// the cell as text. It is added before quoting, so the apostrophe ends up inside the
		// quotes.
		if (text.Length > 0 && text[0] is '=' or '+' or '-' or '@' or '\t' or '\r')
			text = "'" + text;
		// The empty-separator guard matters because Contains("") is always true and would quote
		// every cell. Embedded quotes are doubled, so a"b becomes "a""b".
		if (quoted || text.Contains('"') || text.Contains('\n') || text.Contains('\r')
			|| (!string.IsNullOrEmpty(separator) && text.Contains(separator)))
			return "\"" + text.Replace("\"", "\"\"") + "\"";
		return text;
	}

	/// <summary>En-tetes des colonnes.</summary>
	private static readonly string[] S_Headers =
	[
		"COMPTE", "DATE CREATION", "LOGIN", "MAIL1", "MAIL2", "NOM", "PRENOM", "SEXE",
		"TEL1", "TEL2", "ADRESSE", "COMPLEMENT", "CODE POSTAL", "VILLE", "AUTRES INFO"
	];
}
