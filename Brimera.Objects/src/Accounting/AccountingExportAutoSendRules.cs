namespace Brimera.Objects.Accounting;

using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

// Règles de l'envoi automatique des exports comptables. Vérification avant mutation :
// un refus n'altère rien.
public static class AccountingExportAutoSendRules {
	public const string Month = "MOIS";
	public const string Day = "JOUR";

	static readonly Regex Mail = new("^[^@\\s,;]+@[^@\\s,;]+\\.[^@\\s,;]+$", RegexOptions.Compiled);

	// Niveau persisté → mot canonique ; tout autre niveau devient mensuel.
	public static string PeriodicityOf(EAccountingExportPeriodType type) => type == EAccountingExportPeriodType.Day ? Day : Month;

	// Diagnostic d'une préparation, null quand elle passe. Sans choix d'envoi rien n'est vérifié ;
	// les adresses se vérifient aussi à la désactivation.
	public static string Check(bool? autoSend, string mails, string periodicity, DateTime? beginDate, DateTime? nextSendDate) {
		if (autoSend == null) {
			return null;
		}
		// Addresses are checked whenever a choice is made, even when sending is switched off.
		var mail = Addresses(mails).FirstOrDefault(a => !Mail.IsMatch(a));
		if (mail != null) {
			return "ADRESSE E-MAIL INVALIDE : " + mail;
		}
		// Once sending is disabled, periodicity and dates are not required.
		if (autoSend != true) {
			return null;
		}
		var kind = Canonical(periodicity);
		if (kind == null) {
			return "PÉRIODICITÉ INVALIDE (MOIS OU JOUR) : " + periodicity;
		}
		if (beginDate == null) {
			return "DÉBUT DE LA PÉRIODE À ENVOYER OBLIGATOIRE";
		}
		if (nextSendDate == null) {
			return "DATE DU PROCHAIN ENVOI OBLIGATOIRE";
		}
		// Dates civiles : échéance jamais dans la période exportée.
		var period = (kind == Month ? beginDate.Value.Date.AddMonths(1) : beginDate.Value.Date.AddDays(1));
		return nextSendDate.Value < period
			? "LE PROCHAIN ENVOI NE PEUT PAS PRÉCÉDER LA FIN DE LA PÉRIODE EXPORTÉE (À PARTIR DU " + period.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + ")"
			: null;
	}

	// Application après diagnostic ; sans choix d'envoi, le modèle reste tel quel.
	public static void Apply(AccountingExportDataModel model, bool? autoSend, string mails, string periodicity, DateTime? beginDate, DateTime? nextSendDate) {
		if (autoSend == null) {
			return;
		}
		model.IsAutoSend = autoSend.Value;
		// Addresses are trimmed and rejoined with ';' whatever separator was typed. No addresses
		// gives an empty string.
		model.ToMails = string.Join(";", Addresses(mails));
		// Stored as 1 for Day and 0 otherwise, an unrecognised value included.
		model.PeriodTypeValue = Canonical(periodicity) == Day ? 1 : 0;
		// Date civile posée, comme à la préparation : plus aucune heure ne survit.
		model.NextBeginDate = beginDate?.Date;
		model.NextSendDate = nextSendDate;
	}

	/// <summary>
	/// Both commas and semicolons separate addresses.
	/// </summary>
	static string[] Addresses(string mails) => (mails ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();

	static string Canonical(string periodicity) {
		var value = (periodicity ?? string.Empty).Trim();
		return string.Equals(value, Month, StringComparison.OrdinalIgnoreCase) ? Month : string.Equals(value, Day, StringComparison.OrdinalIgnoreCase) ? Day : null;
	}
}
