namespace Brimera.Objects.Accounting;

using System;
using System.Collections.Generic;
using System.Linq;

// Codes de journal de l'export, épinglés : VE ventes, CA caisse, BQ banque, OD divers.
public static class AccountingJournalCodes {
	public const string Sales = "VE";
	public const string Cash = "CA";
	public const string Bank = "BQ";
	public const string Miscellaneous = "OD";
	public static readonly string[] All = { Sales, Cash, Bank, Miscellaneous };
}

// Règles des modèles d'export comptable.
// Vérification avant mutation : un refus n'altère rien. Comparaison de noms sans casse ni
// espaces de bord.
public static class AccountingExportModelRules {
	// Diagnostic d'une suppression, null quand le modèle visé existe.
	public static string CheckDelete(AccountingExportDataModels data, string name) {
		return Find(data, name) == null ? "MODÈLE D'EXPORT INCONNU : " + (name ?? string.Empty).Trim() : null;
	}

	// Retire le modèle ; faux s'il est introuvable.
	public static bool Delete(AccountingExportDataModels data, string name) {
		var model = Find(data, name);
		// Only the first model matching the name is removed.
		return model != null && data.Models.Remove(model);
	}

	// Diagnostic d'un enregistrement, null quand l'enregistrement passe.
	public static string Check(AccountingExportDataModels data, string oldName, string name, string paymentsSource, IEnumerable<string> journals) {
		// A blank oldName means creation. A given one must name an existing model.
		var existing = string.IsNullOrWhiteSpace(oldName) ? null : Find(data, oldName);
		if (!string.IsNullOrWhiteSpace(oldName) && existing == null) {
			return "MODÈLE D'EXPORT INCONNU : " + oldName.Trim();
		}
		var newName = (name ?? string.Empty).Trim();
		if (newName.Length == 0) {
			return "NOM DU MODÈLE OBLIGATOIRE";
		}
		// The model being renamed is excluded, so changing only the case of its own name passes.
		if (data.Models.Any(m => !ReferenceEquals(m, existing) && Same(m.Name, newName))) {
			return "UN MODÈLE PORTE DÉJÀ CE NOM : " + newName;
		}
		if (CanonicalOrNull(paymentsSource, AccountingPaymentSources.Tickets, AccountingPaymentSources.Declared) == null) {
			return "ORIGINE DES RÈGLEMENTS INVALIDE (TICKETS OU DECLARES) : " + paymentsSource;
		}
		var kept = AccountingExportDataModel.NormalizeJournals(journals);
		if (kept.Count == 0) {
			return "AU MOINS UN JOURNAL À EXPORTER";
		}
		var bogus = kept.FirstOrDefault(c => !AccountingJournalCodes.All.Contains(c));
		return bogus != null ? "JOURNAL INVALIDE (VE, CA, BQ OU OD) : " + bogus : null;
	}

	// Application après diagnostic : retour du modèle touché (créé s'il est introuvable).
	// Tout ce qu'une liste de cases ne porte pas reste sur l'existant.
	public static AccountingExportDataModel Apply(AccountingExportDataModels data, string oldName, string name, string paymentsSource, IEnumerable<string> journals) {
		var model = string.IsNullOrWhiteSpace(oldName) ? null : Find(data, oldName);
		if (model == null) {
			model = new AccountingExportDataModel();
			data.Models.Add(model);
		}
		var kept = AccountingExportDataModel.NormalizeJournals(journals);
		// Relies on Check having passed. A null name throws here.
		model.Name = name.Trim();
		model.PaymentsSource = CanonicalOrNull(paymentsSource, AccountingPaymentSources.Tickets, AccountingPaymentSources.Declared);
		// Canonique : ordre propre aux codes, virgule.
		model.Journals = string.Join(",", AccountingJournalCodes.All.Where(kept.Contains));
		return model;
	}

	static AccountingExportDataModel Find(AccountingExportDataModels data, string name) => data.Models.FirstOrDefault(m => Same(m.Name, name));

	static bool Same(string left, string right) => string.Equals((left ?? string.Empty).Trim(), (right ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);

	static string CanonicalOrNull(string value, params string[] choices) {
		var trimmed = (value ?? string.Empty).Trim();
		// Returns the spelling from choices, not the caller's, or null when nothing matches.
		return choices.FirstOrDefault(c => string.Equals(c, trimmed, StringComparison.OrdinalIgnoreCase));
	}
}
