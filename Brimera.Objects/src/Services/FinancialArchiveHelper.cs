/*
 * Builds the text of a fiscal control archive from a ControlDataResult.
 * BuildFinancialArchiveContent first writes "Key : value" header lines, then a fixed sequence of
 * blocks, each framed by an opening label ending in " :" and a closing "Fin_..." label. Each
 * Append method takes the shared StringBuilder, optionally writes a tab-separated row of column
 * names, writes one tab-separated row per record, and returns the same builder. Amounts use the
 * fr-FR culture, so they carry comma decimals, with two or three places. Other helpers fill
 * missing invoice-complement fields, read a joined tip/excess value back, and list daily archive
 * files found on disk with their SHA-256 footprint and signature.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// Stateless helper: every method works only on its arguments, and the only static fields are
    /// the complement column names and the compiled tip/excess pattern.
    /// </summary>
    public static class FinancialArchiveHelper
    {
        /// <summary>
        /// Number of leading ComplementFactureColumns entries written in legacy mode: the first 14
        /// names, Identifiant through Societe.
        /// </summary>
        public const int ComplementFactureLegacyColumnCount = 14;

        /// <summary>
        /// Column names for the Complement_facture block, 22 in all. The order must match the
        /// values array built per record in AppendComplementFactureTickets, because both lists are
        /// cut with the same Take(columns). A name added here needs a value at the same index
        /// there, or header and rows drift apart.
        /// </summary>
        public static readonly string[] ComplementFactureColumns = new string[]
        {
            "Identifiant", "Numero_facture", "Nom_client", "Nom_contact", "Adresse",
            "Code_postal", "Ville", "Pays", "Siret", "Code_NAF", "Numero_TVA",
            "Report_signature", "Signature",
            "Societe", "Numero_ticket", "Date_emission", "SIREN_client", "Modalite_transmission",
            "Nature_operation", "Type_document", "Numero_commande", "Ventilation"
        };

        /// <summary>
        /// Writes the Ligne_ticket rows with 32 columns. The header row and each data row list the
        /// fields in the same order, so a column added or moved must change in both places. The
        /// block's opening and closing labels are written by BuildFinancialArchiveContent, not
        /// here.
        /// </summary>
        public static StringBuilder AppendLigneTickets(StringBuilder sb, LigneTicket[] ligneTickets, bool withHeaders)
        {
            // When withHeaders is false, only data rows are written, and the caller must supply
            // its own column row if it needs one.
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Numero_ligne").Append("\t");
                sb.Append("Regroupement_consommation").Append("\t");
                sb.Append("Origine_donnees").Append("\t");
                sb.Append("Code_produit").Append("\t");
                sb.Append("Descriptif_produit").Append("\t");
                sb.Append("Quantite").Append("\t");
                sb.Append("Code_TVA").Append("\t");
                sb.Append("Taux_TVA").Append("\t");
                sb.Append("Code_tarif").Append("\t");
                sb.Append("Prix_tarif").Append("\t");
                sb.Append("Prix_unit_HT").Append("\t");
                sb.Append("Prix_unit_TTC").Append("\t");
                sb.Append("Code_remise").Append("\t");
                sb.Append("Taux_remise").Append("\t");
                sb.Append("Montant_remise").Append("\t");
                sb.Append("Montant_HT").Append("\t");
                sb.Append("Montant_TTC").Append("\t");
                sb.Append("Quantite_mesure").Append("\t");
                sb.Append("Unite_mesure").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Code_utilisateur").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Code_centre_profit").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("Code_comptable").Append("\t");
                sb.Append("Taux_service").Append("\t");
                sb.Append("Mode_calcul_service").Append("\t");
                // The last column takes no trailing tab. AppendLine then ends the row with
                // Environment.NewLine.
                sb.Append("Montant_service");
                sb.AppendLine();
            }

            // A null array writes nothing past the optional header, which is the same output as an
            // empty array.
            if (ligneTickets != null)
            {
                // The fr-FR culture writes a comma as the decimal separator. The custom formats
                // have no group separator, so 1234.5 becomes "1234,50" and never "1 234,50".
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (LigneTicket l in ligneTickets)
                {
                    // Text fields go through Append as they stand. A null string appends nothing,
                    // which leaves an empty field between the tabs.
                    sb.Append(l.Identifiant).Append("\t");
                    sb.Append(l.Numero_document).Append("\t");
                    sb.Append(l.Numero_ligne).Append("\t");
                    sb.Append(l.Regroupement_consommation).Append("\t");
                    sb.Append(l.Origine_donnees).Append("\t");
                    sb.Append(l.Code_produit).Append("\t");
                    sb.Append(l.Descriptif_produit).Append("\t");
                    // Quantities and rates keep three decimals and money amounts keep two. For
                    // example, a Quantite of 2 is written "2,000" and a Taux_TVA of 5.5 is written
                    // "5,500".
                    sb.Append(l.Quantite.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(l.Code_TVA).Append("\t");
                    sb.Append(l.Taux_TVA.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(l.Code_tarif).Append("\t");
                    // When a nullable value has no value, an empty string is written, but the tab
                    // is still appended, so every later column keeps its position.
                    sb.Append(l.Prix_tarif.HasValue ? l.Prix_tarif.Value.ToString(twoDecimals, en) : "").Append("\t");
                    sb.Append(l.Prix_unit_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Prix_unit_TTC.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Code_remise).Append("\t");
                    sb.Append(l.Taux_remise.HasValue ? l.Taux_remise.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(l.Montant_remise.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Montant_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Montant_TTC.ToString(twoDecimals, en)).Append("\t");
                    // Quantite_mesure is written with two decimals here, unlike Quantite, which
                    // uses three.
                    sb.Append(l.Quantite_mesure.HasValue ? l.Quantite_mesure.Value.ToString(twoDecimals, en) : "").Append("\t");
                    sb.Append(l.Unite_mesure).Append("\t");
                    sb.Append(l.Type_operation).Append("\t");
                    sb.Append(l.Code_utilisateur).Append("\t");
                    sb.Append(l.GDH).Append("\t");
                    sb.Append(l.Code_centre_profit).Append("\t");
                    sb.Append(l.Code_caisse).Append("\t");
                    sb.Append(l.Code_vendeur).Append("\t");
                    sb.Append(l.Code_operateur).Append("\t");
                    sb.Append(l.Code_comptable).Append("\t");
                    sb.Append(l.Taux_service.HasValue ? l.Taux_service.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(l.Mode_calcul_service).Append("\t");
                    sb.Append(l.Montant_service.HasValue ? l.Montant_service.Value.ToString(twoDecimals, en) : "");
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Entete_ticket rows with 26 columns. No value is given a number format here:
        /// each field goes through the Append overload for its type. The source is any IEnumerable,
        /// so callers can pass a query as well as an array.
        /// </summary>
        public static StringBuilder AppendEnteteTickets(StringBuilder sb, System.Collections.Generic.IEnumerable<EnteteTicket> enteteTickets, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Version_logiciel").Append("\t");
                sb.Append("Nombre_impression").Append("\t");
                sb.Append("Societe").Append("\t");
                sb.Append("Adresse").Append("\t");
                sb.Append("Code_postal").Append("\t");
                sb.Append("Ville").Append("\t");
                sb.Append("Pays").Append("\t");
                sb.Append("Siret").Append("\t");
                sb.Append("Code_NAF").Append("\t");
                sb.Append("Numero_TVA").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Nom_vendeur").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("Nom_operateur").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Regroupement_consommation").Append("\t");
                sb.Append("Nombre_client").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Type_document").Append("\t");
                sb.Append("Nombre_ligne").Append("\t");
                sb.Append("Statut_ticket").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            // The sequence is enumerated exactly once, so a lazy query runs a single time for this
            // block.
            if (enteteTickets != null)
            {
                foreach (EnteteTicket e in enteteTickets)
                {
                    sb.Append(e.Identifiant).Append("\t");
                    sb.Append(e.Numero_document).Append("\t");
                    sb.Append(e.Version_logiciel).Append("\t");
                    sb.Append(e.Nombre_impression).Append("\t");
                    sb.Append(e.Societe).Append("\t");
                    sb.Append(e.Adresse).Append("\t");
                    sb.Append(e.Code_postal).Append("\t");
                    sb.Append(e.Ville).Append("\t");
                    sb.Append(e.Pays).Append("\t");
                    sb.Append(e.Siret).Append("\t");
                    sb.Append(e.Code_NAF).Append("\t");
                    sb.Append(e.Numero_TVA).Append("\t");
                    sb.Append(e.Code_vendeur).Append("\t");
                    sb.Append(e.Nom_vendeur).Append("\t");
                    sb.Append(e.Code_operateur).Append("\t");
                    sb.Append(e.Nom_operateur).Append("\t");
                    sb.Append(e.Code_caisse).Append("\t");
                    sb.Append(e.Regroupement_consommation).Append("\t");
                    sb.Append(e.Nombre_client).Append("\t");
                    sb.Append(e.GDH).Append("\t");
                    sb.Append(e.Type_operation).Append("\t");
                    sb.Append(e.Type_document).Append("\t");
                    sb.Append(e.Nombre_ligne).Append("\t");
                    sb.Append(e.Statut_ticket).Append("\t");
                    // Report_signature and Signature come last, in that order, and the row ends
                    // without a trailing tab.
                    sb.Append(e.Report_signature).Append("\t");
                    sb.Append(e.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Total_ticket rows with 11 columns. Each TotalTicket is written as given, with
        /// no grouping or summing here. Taux_TVA and the service rate use three decimals, and the
        /// amounts use two.
        /// </summary>
        public static StringBuilder AppendTotalTickets(StringBuilder sb, TotalTicket[] totalTickets, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Total_HT").Append("\t");
                sb.Append("Code_TVA").Append("\t");
                sb.Append("Taux_TVA").Append("\t");
                sb.Append("Montant_TVA").Append("\t");
                sb.Append("Total_remise").Append("\t");
                sb.Append("Taux_service").Append("\t");
                sb.Append("Mode_calcul_service").Append("\t");
                sb.Append("Montant_service").Append("\t");
                sb.Append("Total_TTC");
                sb.AppendLine();
            }

            if( totalTickets != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (TotalTicket t in totalTickets)
                {
                    sb.Append(t.Identifiant).Append("\t");
                    sb.Append(t.Numero_document).Append("\t");
                    sb.Append(t.Total_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(t.Code_TVA).Append("\t");
                    sb.Append(t.Taux_TVA.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(t.Montant_TVA.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(t.Total_remise.ToString(twoDecimals, en)).Append("\t");
                    // The optional service rate and service amount become empty fields when
                    // absent, while Mode_calcul_service is always written as it stands.
                    sb.Append(t.Taux_service.HasValue ? t.Taux_service.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(t.Mode_calcul_service).Append("\t");
                    sb.Append(t.Montant_service.HasValue ? t.Montant_service.Value.ToString(twoDecimals, en) : "").Append("\t");
                    // Total_TTC ends the row. Adding a column after it needs a tab to be appended
                    // here first.
                    sb.Append(t.Total_TTC.ToString(twoDecimals, en));
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Montant_total_ticket rows with four columns. Both totals use two decimals, so
        /// a Total_HT of 100 becomes "100,00".
        /// </summary>
        public static StringBuilder AppendMontantTotalTickets(StringBuilder sb, MontantTotalTicket[] montantTotalTickets, bool withHeaders)
        {

            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Total_HT").Append("\t");
                sb.Append("Total_TTC");
                sb.AppendLine();
            }

            if (montantTotalTickets != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (MontantTotalTicket m in montantTotalTickets)
                {
                    sb.Append(m.Identifiant).Append("\t");
                    sb.Append(m.Numero_document).Append("\t");
                    sb.Append(m.Total_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(m.Total_TTC.ToString(twoDecimals, en));
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Compte_client_ticket rows with 14 columns. Every numeric field uses two
        /// decimals, loyalty point counts included, so 15 points are written "15,00".
        /// </summary>
        public static StringBuilder AppendCompteClientTickets(StringBuilder sb, CompteClientTicket[] compteClientTickets, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Montant_TTC").Append("\t");
                sb.Append("Numero_compte").Append("\t");
                sb.Append("Solde_compte").Append("\t");
                sb.Append("Cumul_point_fidelite").Append("\t");
                sb.Append("Solde_point_fidelite").Append("\t");
                sb.Append("Part_subvention").Append("\t");
                sb.Append("Part_patronal").Append("\t");
                sb.Append("Part_salariale").Append("\t");
                sb.Append("Administration_patronal").Append("\t");
                sb.Append("Administration_salariale").Append("\t");
                sb.Append("Point_patronal").Append("\t");
                sb.Append("Point_salariale");
                sb.AppendLine();
            }

            if (compteClientTickets != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (CompteClientTicket c in compteClientTickets)
                {
                    sb.Append(c.Identifiant).Append("\t");
                    sb.Append(c.Numero_document).Append("\t");
                    sb.Append(c.Montant_TTC.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Numero_compte).Append("\t");
                    sb.Append(c.Solde_compte.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Cumul_point_fidelite.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Solde_point_fidelite.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Part_subvention.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Part_patronal.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Part_salariale.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Administration_patronal.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Administration_salariale.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Point_patronal.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(c.Point_salariale.ToString(twoDecimals, en));

                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Reads a tip and an excess from a payment amount column that may hold one figure or
        /// two joined comma-decimal figures. Returns false when the value has another shape.
        /// </summary>
        public static bool TryReadJoinedTipAndExcess(string value, decimal montant, out decimal? tip, out decimal? excess)
        {
            // Both outputs are reset first. Every return path, including the false one, therefore
            // leaves them null unless a branch below assigns them.
            tip = null;
            excess = null;

            if (string.IsNullOrEmpty(value))
                return true; // both absent

            // The value is trimmed before matching. The pattern needs exactly three decimals after
            // a comma, which matches the "0.000" fr-FR output of AppendReglementTickets. For
            // example, "1,500-2,000" yields groups "1,500" and "-2,000", while "1,50" or "1.500"
            // fails and returns false.
            System.Text.RegularExpressions.Match match = S_JoinedTipAndExcess.Match(value.Trim());

            if (!match.Success)
                return false;

            // With fr-FR and NumberStyles.Number, the comma is read as the decimal separator and a
            // leading minus is accepted. So "-2,000" parses as -2.
            CultureInfo fr = CultureInfo.GetCultureInfo("fr-FR");
            decimal first = decimal.Parse(match.Groups[1].Value, NumberStyles.Number, fr);

            // Worked cases with a single figure. "2,500" with montant 10 gives an excess of 2.5.
            // With montant -10 it gives a tip of 2.5. "0,000" always gives a tip of 0. With
            // montant 0 every lone figure becomes a tip, because Math.Sign(0) is 0 and never
            // equals the sign of a non-zero figure.
            if (match.Groups[2].Success)
            {
                // Two joined figures: tip then excess.
                tip = first;
                // With two figures the order alone decides the roles: the first is the tip and the
                // second is the excess, whatever their signs.
                excess = decimal.Parse(match.Groups[2].Value, NumberStyles.Number, fr);
            }
            else if (first != 0m && Math.Sign(first) == Math.Sign(montant))
            {
                // A stand-alone non-zero figure with the sign of its movement is an excess.
                excess = first;
            }
            else
            {
                // Otherwise it is a tip.
                tip = first;
            }

            // True means the value was empty or matched the pattern. In that case tip, excess,
            // both or neither may be set.
            return true;
        }

        /// <summary>
        /// Anchored pattern for one or two figures. Each figure has an optional minus, one or more
        /// digits, a comma and exactly three digits. The second group is optional, so a lone figure
        /// matches too. No separator is allowed between the two figures.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex S_JoinedTipAndExcess = new System.Text.RegularExpressions.Regex("^(-?\\d+,\\d{3})(-?\\d+,\\d{3})?$", System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        /// <summary>
        /// Writes the Reglement_ticket rows. The header always lists 18 columns. When
        /// joinTipAndExcess is true, no tab separates the tip from the excess, so both share one
        /// field and each row has 17 fields. For example, a tip of 1.5 and an excess of -2 become
        /// "1,500-2,000", which TryReadJoinedTipAndExcess splits back into its two figures.
        /// </summary>
        public static StringBuilder AppendReglementTickets(StringBuilder sb, ReglementTicket[] reglementTickets, bool withHeaders, bool joinTipAndExcess = false)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Type_reglement").Append("\t");
                sb.Append("Numero_compte").Append("\t");
                sb.Append("Code_reglement").Append("\t");
                sb.Append("Libelle_reglement").Append("\t");
                sb.Append("Montant").Append("\t");
                sb.Append("Quantite").Append("\t");
                sb.Append("Code_devise").Append("\t");
                sb.Append("Taux_devise").Append("\t");
                sb.Append("Libelle_devise").Append("\t");
                sb.Append("Montant_devise").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Code_utilisateur").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Code_centre_profit").Append("\t");
                sb.Append("MontantPourboire").Append("\t");
                sb.Append("MontantExcedent");
                sb.AppendLine();
            }

            if (reglementTickets != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (ReglementTicket r in reglementTickets)
                {
                    sb.Append(r.Identifiant).Append("\t");
                    sb.Append(r.Numero_document).Append("\t");
                    sb.Append(r.Type_reglement).Append("\t");
                    sb.Append(r.Numero_compte).Append("\t");
                    sb.Append(r.Code_reglement).Append("\t");
                    sb.Append(r.Libelle_reglement).Append("\t");
                    // Montant and Quantite use two decimals, while the currency rate and the
                    // amount in the foreign currency use three.
                    sb.Append(r.Montant.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(r.Quantite.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(r.Code_devise).Append("\t");
                    sb.Append(r.Taux_devise.HasValue ? r.Taux_devise.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(r.Libelle_devise).Append("\t");
                    sb.Append(r.Montant_devise.HasValue ? r.Montant_devise.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(r.Type_operation).Append("\t");
                    sb.Append(r.Code_utilisateur).Append("\t");
                    sb.Append(r.GDH).Append("\t");
                    sb.Append(r.Code_centre_profit).Append("\t");
                    // The tip uses three decimals, which is the shape TryReadJoinedTipAndExcess
                    // accepts when the field is joined.
                    sb.Append(r.MontantPourboire.HasValue ? r.MontantPourboire.Value.ToString(threeDecimals, en) : "");
                    // In joined mode, when only one of the two amounts is present, the field holds
                    // a single figure. The reader then decides between tip and excess by comparing
                    // its sign with Montant. When both are absent, the field is empty and is read
                    // back as both absent.
                    if (!joinTipAndExcess)
                        sb.Append("\t");
                    sb.Append(r.MontantExcedent.HasValue ? r.MontantExcedent.Value.ToString(threeDecimals, en) : "");
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Ligne_justif rows with six columns: a reduced line layout without tax,
        /// tariff, discount or service fields.
        /// </summary>
        public static StringBuilder AppendLigneJustifs(StringBuilder sb, LigneJustif[] ligneJustifs, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Descriptif_produit").Append("\t");
                sb.Append("Quantite").Append("\t");
                sb.Append("Prix_unit_TTC").Append("\t");
                sb.Append("Montant_TTC").Append("\t");
                sb.AppendLine();
            }

            if (ligneJustifs != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (LigneJustif l in ligneJustifs)
                {
                    sb.Append(l.Identifiant).Append("\t");
                    sb.Append(l.Numero_document).Append("\t");
                    sb.Append(l.Descriptif_produit).Append("\t");
                    sb.Append(l.Quantite.ToString(threeDecimals, en)).Append("\t");
                    // Prix_unit_TTC uses three decimals in this block, unlike the two used for the
                    // same column in ticket and note lines.
                    sb.Append(l.Prix_unit_TTC.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(l.Montant_TTC.ToString(twoDecimals, en)).Append("\t");
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Entete_justif rows with 23 columns. The layout is like the ticket header,
        /// with Numero_ticket added third and without Nombre_client, Statut_ticket,
        /// Report_signature or Signature. Values get no number format.
        /// </summary>
        public static StringBuilder AppendEnteteJustifs(StringBuilder sb, System.Collections.Generic.IEnumerable<EnteteJustif> enteteJustifs, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Numero_ticket").Append("\t");
                sb.Append("Version_logiciel").Append("\t");
                sb.Append("Nombre_impression").Append("\t");
                sb.Append("Societe").Append("\t");
                sb.Append("Adresse").Append("\t");
                sb.Append("Code_postal").Append("\t");
                sb.Append("Ville").Append("\t");
                sb.Append("Pays").Append("\t");
                sb.Append("Siret").Append("\t");
                sb.Append("Code_NAF").Append("\t");
                sb.Append("Numero_TVA").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Nom_vendeur").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("Nom_operateur").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Regroupement_consommation").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Type_document").Append("\t");
                sb.Append("Nombre_ligne").Append("\t");
                sb.AppendLine();
            }

            // The sequence is enumerated once, and a null source writes no rows.
            if (enteteJustifs != null)
            {
                foreach (EnteteJustif e in enteteJustifs)
                {
                    sb.Append(e.Identifiant).Append("\t");
                    sb.Append(e.Numero_document).Append("\t");
                    sb.Append(e.Numero_ticket).Append("\t");
                    sb.Append(e.Version_logiciel).Append("\t");
                    sb.Append(e.Nombre_impression).Append("\t");
                    sb.Append(e.Societe).Append("\t");
                    sb.Append(e.Adresse).Append("\t");
                    sb.Append(e.Code_postal).Append("\t");
                    sb.Append(e.Ville).Append("\t");
                    sb.Append(e.Pays).Append("\t");
                    sb.Append(e.Siret).Append("\t");
                    sb.Append(e.Code_NAF).Append("\t");
                    sb.Append(e.Numero_TVA).Append("\t");
                    sb.Append(e.Code_vendeur).Append("\t");
                    sb.Append(e.Nom_vendeur).Append("\t");
                    sb.Append(e.Code_operateur).Append("\t");
                    sb.Append(e.Nom_operateur).Append("\t");
                    sb.Append(e.Code_caisse).Append("\t");
                    sb.Append(e.Regroupement_consommation).Append("\t");
                    sb.Append(e.GDH).Append("\t");
                    sb.Append(e.Type_operation).Append("\t");
                    sb.Append(e.Type_document).Append("\t");
                    sb.Append(e.Nombre_ligne).Append("\t");
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Total_justif rows with seven columns. It is the ticket total layout without
        /// the discount and service columns, with the same two- and three-decimal formats.
        /// </summary>
        public static StringBuilder AppendTotalJustifs(StringBuilder sb, TotalJustif[] totalJustifs, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Total_HT").Append("\t");
                sb.Append("Code_TVA").Append("\t");
                sb.Append("Taux_TVA").Append("\t");
                sb.Append("Montant_TVA").Append("\t");
                sb.Append("Total_TTC");
                sb.AppendLine();
            }

            if (totalJustifs != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (TotalJustif t in totalJustifs)
                {
                    sb.Append(t.Identifiant).Append("\t");
                    sb.Append(t.Numero_document).Append("\t");
                    sb.Append(t.Total_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(t.Code_TVA).Append("\t");
                    sb.Append(t.Taux_TVA.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(t.Montant_TVA.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(t.Total_TTC.ToString(twoDecimals, en));
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Montant_total_justif rows, which have the same four columns and formats as
        /// AppendMontantTotalTickets.
        /// </summary>
        public static StringBuilder AppendMontantTotalJustifs(StringBuilder sb, MontantTotalJustif[] montantTotalJustifs, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Total_HT").Append("\t");
                sb.Append("Total_TTC");
                sb.AppendLine();
            }

            if (montantTotalJustifs != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (MontantTotalJustif m in montantTotalJustifs)
                {
                    sb.Append(m.Identifiant).Append("\t");
                    sb.Append(m.Numero_document).Append("\t");
                    sb.Append(m.Total_HT.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(m.Total_TTC.ToString(twoDecimals, en));
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Reglement_justif rows with seven columns. Montant and Quantite use two
        /// decimals, and GDH and Code_vendeur are appended as they stand.
        /// </summary>
        public static StringBuilder AppendReglementJustifs(StringBuilder sb, ReglementJustif[] reglementJustifs, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Libelle_reglement").Append("\t");
                sb.Append("Montant").Append("\t");
                sb.Append("Quantite").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Code_vendeur");
                sb.AppendLine();
            }

            if (reglementJustifs != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (ReglementJustif r in reglementJustifs)
                {
                    sb.Append(r.Identifiant).Append("\t");
                    sb.Append(r.Numero_document).Append("\t");
                    sb.Append(r.Libelle_reglement).Append("\t");
                    sb.Append(r.Montant.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(r.Quantite.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(r.GDH).Append("\t");
                    sb.Append(r.Code_vendeur);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes one treasury operation block with 12 columns. BuildFinancialArchiveContent calls
        /// it six times with a different source each time, so a layout change here affects all six
        /// blocks. GDH comes second here, before Numero_document.
        /// </summary>
        public static StringBuilder AppendOperationTresoreries(StringBuilder sb, System.Collections.Generic.IEnumerable<OperationTresorerie> operationTresoreries, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Numero_operation").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Montant").Append("\t");
                sb.Append("CumulPerpetuel").Append("\t");
                sb.Append("Info").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (operationTresoreries != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (OperationTresorerie o in operationTresoreries)
                {
                    sb.Append(o.Identifiant).Append("\t");
                    sb.Append(o.GDH).Append("\t");
                    sb.Append(o.Numero_document).Append("\t");
                    sb.Append(o.Numero_operation).Append("\t");
                    sb.Append(o.Type_operation).Append("\t");
                    // Montant and CumulPerpetuel use two decimals, and every other field is
                    // appended as it stands.
                    sb.Append(o.Montant.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(o.CumulPerpetuel.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(o.Info).Append("\t");
                    sb.Append(o.Code_vendeur).Append("\t");
                    sb.Append(o.Code_caisse).Append("\t");
                    sb.Append(o.Report_signature).Append("\t");
                    sb.Append(o.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Duplicata rows with nine columns, none of them given a number format.
        /// Version_logiciel comes after Signature and closes the row.
        /// </summary>
        public static StringBuilder AppendDuplicataList(StringBuilder sb, DocumentDuplicata[] duplicataList, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Type_document").Append("\t");
                sb.Append("Numero_reimpression").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature").Append("\t");
                sb.Append("Version_logiciel");
                sb.AppendLine();
            }

            if (duplicataList != null)
            {
                foreach (DocumentDuplicata d in duplicataList)
                {
                    sb.Append(d.Identifiant).Append("\t");
                    sb.Append(d.Numero_document).Append("\t");
                    sb.Append(d.Type_document).Append("\t");
                    sb.Append(d.Numero_reimpression).Append("\t");
                    sb.Append(d.Code_operateur).Append("\t");
                    sb.Append(d.GDH).Append("\t");
                    sb.Append(d.Report_signature).Append("\t");
                    sb.Append(d.Signature).Append("\t");
                    sb.Append(d.Version_logiciel);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Complement_facture rows. The header and every data row are cut to the same
        /// number of leading columns, chosen from extended and columnCount.
        /// </summary>
        public static StringBuilder AppendComplementFactureTickets(StringBuilder sb, ComplementFactureTicket[] complementFactureTickets, bool withHeaders, bool extended = false, int columnCount = 0)
        {
            // Only counts strictly between 14 and 22 are honoured. For example, extended false
            // gives 14 columns. Extended with columnCount 18 gives 18 columns, ending at
            // Modalite_transmission. Extended with columnCount 0, 14, 22 or 30 falls back to all
            // 22.
            int columns = extended
                ? (columnCount > ComplementFactureLegacyColumnCount && columnCount < ComplementFactureColumns.Length
                    ? columnCount
                    : ComplementFactureColumns.Length)
                : ComplementFactureLegacyColumnCount;

            if (withHeaders)
            {
                // string.Join puts tabs between the kept names and none after the last one.
                // AppendLine then ends the row.
                sb.AppendLine(string.Join("\t", ComplementFactureColumns.Take(columns)));
            }
            if (complementFactureTickets != null)
            {
                foreach (ComplementFactureTicket c in complementFactureTickets)
                {
                    // This array must follow the order of ComplementFactureColumns. Null entries
                    // come out as empty fields when joined.
                    string[] values = new string[]
                    {
                        c.Identifiant, c.Numero_facture, c.Nom_client, c.Nom_contact, c.Adresse,
                        c.Code_postal, c.Ville, c.Pays, c.Siret, c.Code_NAF, c.Numero_TVA,
                        c.Report_signature, c.Signature,
                        c.Societe, c.Numero_ticket, c.Date_emission, c.SIREN_client, c.Modalite_transmission,
                        c.Nature_operation, c.Type_document, c.Numero_commande, c.Ventilation
                    };
                    // Each row is cut with the same Take(columns) as the header, so the field
                    // count per row always equals the header's.
                    sb.AppendLine(string.Join("\t", values.Take(columns)));
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the grand total ticket rows with eight columns. Unlike the other blocks, this
        /// method writes the "Grand_total_ticket :" opening label itself as part of its header. A
        /// call with withHeaders false therefore writes neither the label nor the column row, while
        /// the caller still writes the closing label.
        /// </summary>
        public static StringBuilder AppendGrandTotalTickets(StringBuilder sb, GrandTotalTicket[] grandTotalTickets, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Format("Grand_total_ticket :"));
                sb.Append("Numero_document").Append("\t");
                sb.Append("Contenu").Append("\t");
                sb.Append("CumulGrandTotal").Append("\t");
                sb.Append("CumulGrandTotalPerpetuel").Append("\t");
                sb.Append("CumulGrandTotalPerpetuelAbs").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (grandTotalTickets != null)
            {
                foreach (GrandTotalTicket g in grandTotalTickets)
                {
                    sb.Append(g.Numero_document).Append("\t");
                    sb.Append(g.Contenu).Append("\t");
                    // The cumulative values go through Append without an explicit format, unlike
                    // the fr-FR amount formats used in the ticket blocks.
                    sb.Append(g.CumulGrandTotal).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuel).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuelAbs).Append("\t");
                    sb.Append(g.GDH).Append("\t");
                    sb.Append(g.Report_signature).Append("\t");
                    sb.Append(g.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_total_service rows. The layout matches the other grand total blocks,
        /// with Numero_periode first, and the caller writes both labels.
        /// </summary>
        public static StringBuilder AppendGrandTotalServices(StringBuilder sb, GrandTotalService[] grandTotalServices, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Numero_periode").Append("\t");
                sb.Append("Contenu").Append("\t");
                sb.Append("CumulGrandTotal").Append("\t");
                sb.Append("CumulGrandTotalPerpetuel").Append("\t");
                sb.Append("CumulGrandTotalPerpetuelAbs").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (grandTotalServices != null)
            {
                foreach (GrandTotalService s in grandTotalServices)
                {
                    sb.Append(s.Numero_periode).Append("\t");
                    sb.Append(s.Contenu).Append("\t");
                    sb.Append(s.CumulGrandTotal).Append("\t");
                    sb.Append(s.CumulGrandTotalPerpetuel).Append("\t");
                    sb.Append(s.CumulGrandTotalPerpetuelAbs).Append("\t");
                    sb.Append(s.GDH).Append("\t");
                    sb.Append(s.Report_signature).Append("\t");
                    sb.Append(s.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_total_periode rows with the same eight-column layout. Values get no
        /// explicit format.
        /// </summary>
        public static StringBuilder AppendGrandTotalPeriodes(StringBuilder sb, GrandTotalPeriode[] grandTotalPeriodes, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Numero_periode").Append("\t");
                sb.Append("Contenu").Append("\t");
                sb.Append("CumulGrandTotal").Append("\t");
                sb.Append("CumulGrandTotalPerpetuel").Append("\t");
                sb.Append("CumulGrandTotalPerpetuelAbs").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (grandTotalPeriodes != null)
            {
                foreach (GrandTotalPeriode g in grandTotalPeriodes)
                {
                    sb.Append(g.Numero_periode).Append("\t");
                    sb.Append(g.Contenu).Append("\t");
                    sb.Append(g.CumulGrandTotal).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuel).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuelAbs).Append("\t");
                    sb.Append(g.GDH).Append("\t");
                    sb.Append(g.Report_signature).Append("\t");
                    sb.Append(g.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_total_periode_mensuel rows with the same eight columns, taking
        /// GrandTotalMensuel records.
        /// </summary>
        public static StringBuilder AppendGrandTotalPeriodesMensuels(StringBuilder sb, GrandTotalMensuel[] grandTotalPeriodesMensuels, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Numero_periode").Append("\t");
                sb.Append("Contenu").Append("\t");
                sb.Append("CumulGrandTotal").Append("\t");
                sb.Append("CumulGrandTotalPerpetuel").Append("\t");
                sb.Append("CumulGrandTotalPerpetuelAbs").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (grandTotalPeriodesMensuels != null)
            {
                foreach (GrandTotalMensuel g in grandTotalPeriodesMensuels)
                {
                    sb.Append(g.Numero_periode).Append("\t");
                    sb.Append(g.Contenu).Append("\t");
                    sb.Append(g.CumulGrandTotal).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuel).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuelAbs).Append("\t");
                    sb.Append(g.GDH).Append("\t");
                    sb.Append(g.Report_signature).Append("\t");
                    sb.Append(g.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Entete_note rows with the same 26 columns as AppendEnteteTickets, in the same
        /// order and with no number format.
        /// </summary>
        public static StringBuilder AppendEnteteNotes(StringBuilder sb, EnteteNote[] enteteNotes, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Version_logiciel").Append("\t");
                sb.Append("Nombre_impression").Append("\t");
                sb.Append("Societe").Append("\t");
                sb.Append("Adresse").Append("\t");
                sb.Append("Code_postal").Append("\t");
                sb.Append("Ville").Append("\t");
                sb.Append("Pays").Append("\t");
                sb.Append("Siret").Append("\t");
                sb.Append("Code_NAF").Append("\t");
                sb.Append("Numero_TVA").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Nom_vendeur").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("Nom_operateur").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Regroupement_consommation").Append("\t");
                sb.Append("Nombre_client").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Type_document").Append("\t");
                sb.Append("Nombre_ligne").Append("\t");
                sb.Append("Statut_ticket").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (enteteNotes != null)
            {
                foreach (EnteteNote e in enteteNotes)
                {
                    sb.Append(e.Identifiant).Append("\t");
                    sb.Append(e.Numero_document).Append("\t");
                    sb.Append(e.Version_logiciel).Append("\t");
                    sb.Append(e.Nombre_impression).Append("\t");
                    sb.Append(e.Societe).Append("\t");
                    sb.Append(e.Adresse).Append("\t");
                    sb.Append(e.Code_postal).Append("\t");
                    sb.Append(e.Ville).Append("\t");
                    sb.Append(e.Pays).Append("\t");
                    sb.Append(e.Siret).Append("\t");
                    sb.Append(e.Code_NAF).Append("\t");
                    sb.Append(e.Numero_TVA).Append("\t");
                    sb.Append(e.Code_vendeur).Append("\t");
                    sb.Append(e.Nom_vendeur).Append("\t");
                    sb.Append(e.Code_operateur).Append("\t");
                    sb.Append(e.Nom_operateur).Append("\t");
                    sb.Append(e.Code_caisse).Append("\t");
                    sb.Append(e.Regroupement_consommation).Append("\t");
                    sb.Append(e.Nombre_client).Append("\t");
                    sb.Append(e.GDH).Append("\t");
                    sb.Append(e.Type_operation).Append("\t");
                    sb.Append(e.Type_document).Append("\t");
                    sb.Append(e.Nombre_ligne).Append("\t");
                    sb.Append(e.Statut_ticket).Append("\t");
                    sb.Append(e.Report_signature).Append("\t");
                    sb.Append(e.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Ligne_note rows with 28 columns. The layout is the ticket line layout without
        /// Code_TVA, Taux_TVA, Prix_unit_HT and Montant_HT, and the remaining columns use the same
        /// formats.
        /// </summary>
        public static StringBuilder AppendLigneNotes(StringBuilder sb, LigneNote[] ligneNotes, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Numero_ligne").Append("\t");
                sb.Append("Regroupement_consommation").Append("\t");
                sb.Append("Origine_donnees").Append("\t");
                sb.Append("Code_produit").Append("\t");
                sb.Append("Descriptif_produit").Append("\t");
                sb.Append("Quantite").Append("\t");
                sb.Append("Code_tarif").Append("\t");
                sb.Append("Prix_tarif").Append("\t");
                sb.Append("Prix_unit_TTC").Append("\t");
                sb.Append("Code_remise").Append("\t");
                sb.Append("Taux_remise").Append("\t");
                sb.Append("Montant_remise").Append("\t");
                sb.Append("Montant_TTC").Append("\t");
                sb.Append("Quantite_mesure").Append("\t");
                sb.Append("Unite_mesure").Append("\t");
                sb.Append("Type_operation").Append("\t");
                sb.Append("Code_utilisateur").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Code_centre_profit").Append("\t");
                sb.Append("Code_caisse").Append("\t");
                sb.Append("Code_vendeur").Append("\t");
                sb.Append("Code_operateur").Append("\t");
                sb.Append("Code_comptable").Append("\t");
                sb.Append("Taux_service").Append("\t");
                sb.Append("Mode_calcul_service").Append("\t");
                sb.Append("Montant_service");
                sb.AppendLine();
            }

            if (ligneNotes != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";
                string threeDecimals = "0.000";

                foreach (LigneNote l in ligneNotes)
                {
                    sb.Append(l.Identifiant).Append("\t");
                    sb.Append(l.Numero_document).Append("\t");
                    sb.Append(l.Numero_ligne).Append("\t");
                    sb.Append(l.Regroupement_consommation).Append("\t");
                    sb.Append(l.Origine_donnees).Append("\t");
                    sb.Append(l.Code_produit).Append("\t");
                    sb.Append(l.Descriptif_produit).Append("\t");
                    sb.Append(l.Quantite.ToString(threeDecimals, en)).Append("\t");
                    sb.Append(l.Code_tarif).Append("\t");
                    sb.Append(l.Prix_tarif.HasValue ? l.Prix_tarif.Value.ToString(twoDecimals, en) : "").Append("\t");
                    sb.Append(l.Prix_unit_TTC.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Code_remise).Append("\t");
                    sb.Append(l.Taux_remise.HasValue ? l.Taux_remise.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(l.Montant_remise.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Montant_TTC.ToString(twoDecimals, en)).Append("\t");
                    sb.Append(l.Quantite_mesure.HasValue ? l.Quantite_mesure.Value.ToString(twoDecimals, en) : "").Append("\t");
                    sb.Append(l.Unite_mesure).Append("\t");
                    sb.Append(l.Type_operation).Append("\t");
                    sb.Append(l.Code_utilisateur).Append("\t");
                    sb.Append(l.GDH).Append("\t");
                    sb.Append(l.Code_centre_profit).Append("\t");
                    sb.Append(l.Code_caisse).Append("\t");
                    sb.Append(l.Code_vendeur).Append("\t");
                    sb.Append(l.Code_operateur).Append("\t");
                    sb.Append(l.Code_comptable).Append("\t");
                    sb.Append(l.Taux_service.HasValue ? l.Taux_service.Value.ToString(threeDecimals, en) : "").Append("\t");
                    sb.Append(l.Mode_calcul_service).Append("\t");
                    sb.Append(l.Montant_service.HasValue ? l.Montant_service.Value.ToString(twoDecimals, en) : "");
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_cumul_transaction rows with 12 columns. There is no null check on
        /// items, so it must be an array. BuildFinancialArchiveContent only calls this with a
        /// non-empty one. Each value is turned into text by its own ToString, with no fr-FR decimal
        /// format.
        /// </summary>
        public static StringBuilder AppendGrandCumulTransactions(StringBuilder sb, GrandCumulTransaction[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                // The header row is joined the same way as the data rows, so the two have the same
                // number of fields.
                sb.AppendLine(string.Join("\t", new string[] { "Jour", "Machine", "Devise", "Categorie", "Type", "Sequence", "TotalHT", "TotalTVA", "NbTransactions", "VentilationTVA", "SignaturePrecedente", "Signature" }));
            }

            foreach (GrandCumulTransaction item in items)
            {
                sb.AppendLine(string.Join("\t", new object[] { item.Jour, item.Machine, item.Devise, item.Categorie, item.Type, item.Sequence, item.TotalHT, item.TotalTVA, item.NbTransactions, item.VentilationTVA, item.SignaturePrecedente, item.Signature }));
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_cumul_paiement rows with eight columns. items must not be null, and the
        /// builder only calls this with a non-empty array. Values are written through their own
        /// ToString.
        /// </summary>
        public static StringBuilder AppendGrandCumulPaiements(StringBuilder sb, GrandCumulPaiement[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Join("\t", new string[] { "Jour", "Machine", "Devise", "Type", "Sequence", "VentilationTVA", "SignaturePrecedente", "Signature" }));
            }

            foreach (GrandCumulPaiement item in items)
            {
                sb.AppendLine(string.Join("\t", new object[] { item.Jour, item.Machine, item.Devise, item.Type, item.Sequence, item.VentilationTVA, item.SignaturePrecedente, item.Signature }));
            }

            return sb;
        }

        /// <summary>
        /// Writes the Encaissement_taux rows with 13 columns. items must not be null. Taux_TVA uses
        /// three decimals and Montant_TTC two, in fr-FR. Every other field is written as a string
        /// as it stands.
        /// </summary>
        public static StringBuilder AppendEncaissementTaux(StringBuilder sb, EncaissementTaux[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Join("\t", new string[] { "Identifiant", "Numero_document", "Numero_reglement", "Nature_encaissement", "Code_reglement", "GDH", "Jour", "Taux_TVA", "Categorie", "Devise", "Montant_TTC", "Numero_facture", "Numero_acompte" }));
            }

            CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
            foreach (EncaissementTaux item in items)
            {
                sb.AppendLine(string.Join("\t", new string[]
                {
                    item.Identifiant, item.Numero_document, item.Numero_reglement, item.Nature_encaissement,
                    item.Code_reglement, item.GDH, item.Jour, item.Taux_TVA.ToString("0.000", en),
                    item.Categorie, item.Devise, item.Montant_TTC.ToString("0.00", en),
                    item.Numero_facture, item.Numero_acompte
                }));
            }

            return sb;
        }

        /// <summary>
        /// Maps an operation category number to a four-letter code. Only 2, 3 and 4 have their own
        /// codes. Every other value, including 1, 0 and negative numbers, gives "TLB1".
        /// AdvanceVentilation and AppendAdvanceInvoices both use this mapping, so the codes in the
        /// ventilation string match those in the Facture_acompte block.
        /// </summary>
        private static string TransactionCategoryCode(int category)
        {
            switch (category)
            {
                case 2: return "TPS1";
                case 3: return "TNT1";
                case 4: return "TMA1";
                default: return "TLB1";
            }
        }

        /// <summary>
        /// Builds a ventilation string from advance invoice lines as "code:rate:amount" items
        /// joined with ";". For example, a line with category 2, TaxRate 5.5 and AmountTtc 120.456
        /// becomes "TPS1:55000:12046". The rate is multiplied by 100 here and again inside Cents,
        /// so 5.5 gives 550, then "55000".
        /// </summary>
        public static string AdvanceVentilation(System.Collections.Generic.IEnumerable<AdvanceInvoiceLine> lines)
        {
            // A null sequence is treated as empty. Items are sorted by code with ordinal
            // comparison, in the order TLB1, TMA1, TNT1, TPS1, then by ascending TaxRate. The
            // string therefore does not depend on the input order, and lines that tie keep their
            // input order because LINQ sorting is stable.
            var items = (lines ?? System.Linq.Enumerable.Empty<AdvanceInvoiceLine>())
                .OrderBy(l => TransactionCategoryCode(l.OperationCategory), System.StringComparer.Ordinal)
                .ThenBy(l => l.TaxRate)
                .Select(l => TransactionCategoryCode(l.OperationCategory) + ":" + Cents(Convert.ToDecimal(l.TaxRate) * 100m) + ":" + Cents(l.AmountTtc))
                .ToList();
            // With no lines the result is null rather than an empty string.
            // FillComplementFromLegacyBlocks then assigns that null to Ventilation.
            return items.Count != 0 ? string.Join(";", items) : null;
        }

        /// <summary>
        /// Completes ComplementFactureTickets in place from the TypeFactures and AdvanceInvoices
        /// lists. A field is only filled when it is null or empty, so values already present are
        /// never overwritten. Null data or a null complement array returns without changes.
        /// </summary>
        public static void FillComplementFromLegacyBlocks(ControlDataResult data)
        {
            if (data == null || data.ComplementFactureTickets == null)
                return;

            // Invoice numbers that are null are dropped before ToDictionary, because a Dictionary
            // key cannot be null. When an invoice number appears more than once, the last entry's
            // Type_document wins. Keys are compared case-sensitively.
            var documentTypes = System.Linq.Enumerable.Where(data.TypeFactures ?? new TypeFacture[0], t => t.Numero_facture != null)
                .GroupBy(t => t.Numero_facture)
                .ToDictionary(g => g.Key, g => g.Last().Type_document);
            // When several advance invoices share a BillNumber, only the first one is used. The
            // later ones are ignored.
            var acompte = System.Linq.Enumerable.Where(data.AdvanceInvoices ?? new AdvanceInvoice[0], a => a.BillNumber != null)
                .GroupBy(a => a.BillNumber)
                .ToDictionary(g => g.Key, g => g.First());

            foreach (var c in data.ComplementFactureTickets)
            {
                // A complement without an invoice number cannot be matched to either dictionary,
                // so it is left as it stands.
                if (c.Numero_facture == null)
                    continue;
                string type;
                // The document type is filled before the advance invoice lookup, so it is set even
                // for invoices that have no advance invoice.
                if (string.IsNullOrEmpty(c.Type_document) && documentTypes.TryGetValue(c.Numero_facture, out type))
                    c.Type_document = type;
                AdvanceInvoice invoice;
                // Without a matching advance invoice, Numero_commande and Ventilation stay as they
                // were.
                if (!acompte.TryGetValue(c.Numero_facture, out invoice))
                    continue;
                if (string.IsNullOrEmpty(c.Numero_commande))
                    c.Numero_commande = invoice.OrderNumber;
                // An advance invoice with no lines leaves Ventilation null, because
                // AdvanceVentilation returns null for an empty sequence.
                if (string.IsNullOrEmpty(c.Ventilation))
                    c.Ventilation = AdvanceVentilation(invoice.Lines);
            }
        }

        /// <summary>
        /// Multiplies by 100, rounds midpoints away from zero to a whole number, and formats it
        /// with no decimals in the invariant culture. For example, 12.345 becomes 1234.5, then
        /// "1235", and -0.005 becomes -0.5, then "-1".
        /// </summary>
        private static string Cents(decimal value)
        {
            return Math.Round(value * 100m, 0, System.MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns true as soon as one non-null invoice has at least one line. items itself must
        /// not be null, which the caller checks first. It keeps a Facture_acompte block from being
        /// written with only its column row.
        /// </summary>
        private static bool HasAdvanceInvoiceLines(AdvanceInvoice[] items)
        {
            foreach (AdvanceInvoice invoice in items)
            {
                if (invoice != null && invoice.Lines != null && invoice.Lines.Length != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the Facture_acompte rows with eight columns, one row per invoice line. The
        /// invoice number, date, order number, advance ticket number and signature repeat on each
        /// of its lines, and an invoice with null or empty Lines writes nothing. BillDate uses the
        /// invariant "yyyyMMddHHmmss" form, the rate three decimals and the amount two.
        /// </summary>
        public static StringBuilder AppendAdvanceInvoices(StringBuilder sb, AdvanceInvoice[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Join("\t", new string[] { "Numero_facture", "Date", "Numero_commande", "Numero_ticket_acompte", "Categorie", "Taux_TVA", "Montant_TTC", "Signature" }));
            }

            CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
            foreach (AdvanceInvoice item in items)
            {
                foreach (AdvanceInvoiceLine line in item.Lines ?? new AdvanceInvoiceLine[0])
                {
                    sb.AppendLine(string.Join("\t", new string[]
                    {
                        item.BillNumber, item.BillDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                        item.OrderNumber, item.AdvanceTicketNumber,
                        TransactionCategoryCode(line.OperationCategory),
                        line.TaxRate.ToString("0.000", en), line.AmountTtc.ToString("0.00", en), item.DigitalSignature
                    }));
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Type_facture rows with three columns, taken as the strings stand. items must
        /// not be null, and the builder only calls this with a non-empty array.
        /// </summary>
        public static StringBuilder AppendTypeFactures(StringBuilder sb, TypeFacture[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Join("\t", new string[] { "Numero_facture", "Type_document", "Version_signature" }));
            }

            foreach (TypeFacture item in items)
            {
                sb.AppendLine(string.Join("\t", new string[] { item.Numero_facture, item.Type_document, item.Version_signature }));
            }

            return sb;
        }

        /// <summary>
        /// Writes the Canal_transmission rows with three columns. items must not be null, and the
        /// builder only calls this with a non-empty array.
        /// </summary>
        public static StringBuilder AppendCanauxTransmission(StringBuilder sb, CanalTransmission[] items, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.AppendLine(string.Join("\t", new string[] { "Numero_document", "Canal", "SIREN" }));
            }

            foreach (CanalTransmission item in items)
            {
                sb.AppendLine(string.Join("\t", new string[] { item.Numero_document, item.Canal, item.SIREN }));
            }

            return sb;
        }

        /// <summary>
        /// Writes the Grand_total_exercice rows. The layout is the grand total layout with
        /// Numero_exercice as the first column, and values get no explicit format.
        /// </summary>
        public static StringBuilder AppendGrandTotalExcercices(StringBuilder sb, GrandTotalExercice[] grandTotalExcercices, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Numero_exercice").Append("\t");
                sb.Append("Contenu").Append("\t");
                sb.Append("CumulGrandTotal").Append("\t");
                sb.Append("CumulGrandTotalPerpetuel").Append("\t");
                sb.Append("CumulGrandTotalPerpetuelAbs").Append("\t");
                sb.Append("GDH").Append("\t");
                sb.Append("Report_signature").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (grandTotalExcercices != null)
            {
                foreach (GrandTotalExercice g in grandTotalExcercices)
                {
                    sb.Append(g.Numero_exercice).Append("\t");
                    sb.Append(g.Contenu).Append("\t");
                    sb.Append(g.CumulGrandTotal).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuel).Append("\t");
                    sb.Append(g.CumulGrandTotalPerpetuelAbs).Append("\t");
                    sb.Append(g.GDH).Append("\t");
                    sb.Append(g.Report_signature).Append("\t");
                    sb.Append(g.Signature);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Montant_total_note rows with three columns. Notes carry only a Total_TTC,
        /// with two decimals.
        /// </summary>
        public static StringBuilder AppendMontantTotalNotes(StringBuilder sb, MontantTotalNote[] montantTotalNotes, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Numero_document").Append("\t");
                sb.Append("Total_TTC");
                sb.AppendLine();
            }

            if (montantTotalNotes != null)
            {
                CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
                string twoDecimals = "0.00";

                foreach (MontantTotalNote m in montantTotalNotes)
                {
                    sb.Append(m.Identifiant).Append("\t");
                    sb.Append(m.Numero_document).Append("\t");
                    sb.Append(m.Total_TTC.ToString(twoDecimals, en));
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Piste_audit rows from data.PosMachineEvents with seven columns. data must not
        /// be null. Each event's Position goes into the Identifiant column.
        /// </summary>
        public static StringBuilder AppendNotFlushablePosMachineEvents(StringBuilder sb, ControlDataResult data, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Code_operation").Append("\t");
                sb.Append("Description").Append("\t");
                sb.Append("Code_utilisateur").Append("\t");
                sb.Append("Date_operation").Append("\t");
                sb.Append("Information_complementaire").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (data.PosMachineEvents != null)
            {
                string dateFormat = "yyyyMMddHHmmss";

                foreach (PosMachineEvent p in data.PosMachineEvents)
                {
                    // Both ends of the archive period are inclusive, so an event dated exactly at
                    // ArchiveEndDate is written. Events outside the period are skipped and leave
                    // no row.
                    if (p.OperationDate >= data.ArchiveBeginDate && p.OperationDate <= data.ArchiveEndDate)
                    {
                        sb.Append(p.Position).Append("\t");
                        sb.Append(p.OperationCode).Append("\t");
                        sb.Append(p.Description).Append("\t");
                        sb.Append(p.UserLogin).Append("\t");
                        sb.Append(p.OperationDate.ToString(dateFormat)).Append("\t");
                        sb.Append(p.ContextualData).Append("\t");
                        sb.Append(p.DigitalSignature);
                        sb.AppendLine();
                    }
                }
            }

            return sb;
        }

        /// <summary>
        /// Writes the Journal_technique rows from data.FlushablePosMachineEvents. It uses the same
        /// seven-column layout and the same inclusive date filter as
        /// AppendNotFlushablePosMachineEvents.
        /// </summary>
        public static StringBuilder AppendFlushablePosMachineEvents(StringBuilder sb, ControlDataResult data, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Identifiant").Append("\t");
                sb.Append("Code_operation").Append("\t");
                sb.Append("Description").Append("\t");
                sb.Append("Code_utilisateur").Append("\t");
                sb.Append("Date_operation").Append("\t");
                sb.Append("Information_complementaire").Append("\t");
                sb.Append("Signature");
                sb.AppendLine();
            }

            if (data.FlushablePosMachineEvents != null)
            {
                string dateFormat = "yyyyMMddHHmmss";

                foreach (PosMachineEvent p in data.FlushablePosMachineEvents)
                {
                    if (p.OperationDate >= data.ArchiveBeginDate && p.OperationDate <= data.ArchiveEndDate)
                    {
                        sb.Append(p.Position).Append("\t");
                        sb.Append(p.OperationCode).Append("\t");
                        sb.Append(p.Description).Append("\t");
                        sb.Append(p.UserLogin).Append("\t");
                        sb.Append(p.OperationDate.ToString(dateFormat)).Append("\t");
                        sb.Append(p.ContextualData).Append("\t");
                        sb.Append(p.DigitalSignature);
                        sb.AppendLine();
                    }
                }
            }

            return sb;
        }

        /// <summary>
        /// Callback wrapper around the builder, which always includes the signature lines. On
        /// success the callback gets the text and a null exception, and on failure it gets a null
        /// text and the exception. If the callback itself throws during the success call, that
        /// exception is caught too, and the callback runs a second time with a null text.
        /// </summary>
        public static void BuildFinancialArchiveContent(System.Action<string, System.Exception> callback, ControlDataResult data)
        {
            try
            {
                StringBuilder sb = BuildFinancialArchiveContent(data, true);
                callback.Invoke(sb.ToString(), null);
            }
            catch (Exception ex)
            {
                callback.Invoke(null, ex);
            }
        }

        public const string DocumentationUrl = "https://plus.vendor.example/fiscal-control";
        /// <summary>
        /// Header prefixes that BuildFinancialArchiveContent joins directly to their values, which
        /// is why each one carries its own " : ".
        /// </summary>
        public const string LegalFormHeader = "Forme_juridique : ";
        public const string RcsHeader = "RCS : ";
        public const string TaxOptionHeader = "Option_TVA : ";
        /// <summary>
        /// The three results NatureOperation can return.
        /// </summary>
        public const string NatureBiens = "BIENS";
        public const string NatureServices = "SERVICES";
        public const string NatureMixte = "MIXTE";

        /// <summary>
        /// Classifies a set of category numbers. Duplicates are removed first, and an empty set
        /// gives null. Categories 1 and 4 count as goods and category 2 as services. For example,
        /// {1, 2} gives MIXTE, {2} gives SERVICES, and {3} or {1, 4} gives BIENS, since anything
        /// not identified as services falls to BIENS. categories must not be null.
        /// </summary>
        public static string NatureOperation(System.Collections.Generic.IEnumerable<int> categories)
        {
            var distinct = categories.Distinct().ToList();
            if (distinct.Count == 0)
                return null;
            bool hasProduct = distinct.Any(c => c == 1 || c == 4);
            bool hasService = distinct.Contains(2);
            if (hasProduct && hasService)
                return NatureMixte;
            return hasService ? NatureServices : NatureBiens;
        }

        /// <summary>
        /// Maps the VAT option number to its label: 1 gives "DEBITS", 2 gives "ENCAISSEMENTS", and
        /// any other value gives null.
        /// </summary>
        public static string VatOptionLabel(int taxOption)
        {
            switch (taxOption)
            {
                case 2: return "ENCAISSEMENTS";
                case 1: return "DEBITS";
                default: return null;
            }
        }

        /// <summary>
        /// True when at least one invoice complement exists. It decides whether the legal header
        /// lines and the extended Complement_facture columns are written. data must not be null.
        /// </summary>
        public static bool HasInvoice(ControlDataResult data)
        {
            return data.ComplementFactureTickets != null && data.ComplementFactureTickets.Length > 0;
        }

        /// <summary>
        /// Builds the whole archive text. Header lines come first, then every block in a fixed
        /// order. Most blocks are always present, each with its label, column row and closing
        /// label, even when their source is null. Some blocks are written only when they have data
        /// or when a Legacy flag allows them.
        /// </summary>
        public static StringBuilder BuildFinancialArchiveContent(ControlDataResult data, bool withDigitalSignaturePart)
        {
            // The dates use only digits, so the culture does not change their text.
            CultureInfo en = CultureInfo.GetCultureInfo("fr-FR");
            string dateFormat = "yyyyMMddHHmmss";

            // The header and the blocks are built in separate builders and joined at the end, with
            // the header first.
            StringBuilder header = new StringBuilder();

            header.AppendLine(string.Format("Date_creation_archive : {0}", data.CreateDate.ToString(dateFormat, en)));
            header.AppendLine(string.Format("Periode_debut : {0}", data.ArchiveBeginDate.ToString(dateFormat, en)));
            header.AppendLine(string.Format("Periode_fin : {0}", data.ArchiveEndDate.ToString(dateFormat, en)));
            header.AppendLine(string.Format("Machine : {0}", data.PosMachineName));
            header.AppendLine(string.Format("Societe : {0}", data.BusinessEntityName));
            header.AppendLine(string.Format("Identifiant : {0}", data.BrimeraCode));
            header.AppendLine(string.Format("Logiciel : {0}", data.SoftwareIdentity));
            header.AppendLine(string.Format("Version : {0}", data.SoftwareVersion));
            // Doc_url falls back to a fixed built-in address when Documentation is null or empty.
            header.AppendLine(string.Format("Doc_url : {0}", string.IsNullOrEmpty(data.Documentation) ? "https://vendor.example/setup/support/Format_archive_fiscal_V2_3_1.pdf" : data.Documentation));
            // The legal form, RCS and VAT option lines appear only for archives that contain
            // invoices. Null, empty or whitespace-only values are skipped line by line, and the
            // order is always Forme_juridique, RCS, Option_TVA.
            if (HasInvoice(data))
            {
                foreach (var header2 in new[] { new { Key = LegalFormHeader, Value = data.LegalForm }, new { Key = RcsHeader, Value = data.RcsInfo }, new { Key = TaxOptionHeader, Value = data.TaxOption } })
                {
                    if (!string.IsNullOrWhiteSpace(header2.Value))
                        header.AppendLine(header2.Key + header2.Value);
                }
            }
            // When requested, the "Signature : ..." line is written in the header, before the
            // first block label. ReadArchiveFileSignature looks for it there. Without it, that
            // reader returns an empty string.
            if (withDigitalSignaturePart)
            {
                header.AppendLine(string.Format("Constituant_signature : {0}", data.ArchiveDataToSign));
                header.AppendLine(string.Format("Signature : {0}", data.ArchiveSignature));
            }

            StringBuilder blocks = new StringBuilder();

            // Each block follows the same frame: an opening label ending in " :", the column row,
            // the data rows, then a "Fin_..." line ending in a period.
            blocks.AppendLine(string.Format("Entete_ticket :")); AppendEnteteTickets(blocks, data.EnteteTickets, true); blocks.AppendLine(string.Format("Fin_entete_ticket."));
            blocks.AppendLine(string.Format("Ligne_ticket :")); AppendLigneTickets(blocks, data.LigneTickets, true); blocks.AppendLine(string.Format("Fin_ligne_ticket."));
            blocks.AppendLine(string.Format("Total_ticket :")); AppendTotalTickets(blocks, data.TotalTickets, true); blocks.AppendLine(string.Format("Fin_total_ticket."));
            blocks.AppendLine(string.Format("Montant_total_ticket :")); AppendMontantTotalTickets(blocks, data.MontantTotalTickets, true); blocks.AppendLine(string.Format("Fin_montant_total_ticket."));
            blocks.AppendLine(string.Format("Compte_client_ticket :")); AppendCompteClientTickets(blocks, data.CompteClientTickets, true); blocks.AppendLine(string.Format("Fin_compte_client_ticket."));
            // The joined tip/excess form follows data.ReglementTipAndExcessJoined for the whole
            // block.
            blocks.AppendLine(string.Format("Reglement_ticket :")); AppendReglementTickets(blocks, data.ReglementTickets, true, data.ReglementTipAndExcessJoined); blocks.AppendLine(string.Format("Fin_reglement_ticket."));
            blocks.AppendLine(string.Format("Duplicata :")); AppendDuplicataList(blocks, data.DuplicataList, true); blocks.AppendLine(string.Format("Fin_duplicata."));
            // Extended columns are used only when invoices exist and the legacy layout is not
            // requested. data.ComplementFactureColumnCount is then narrowed to the 15 to 21 range
            // or to all 22 columns.
            blocks.AppendLine(string.Format("Complement_facture :")); AppendComplementFactureTickets(blocks, data.ComplementFactureTickets, true, HasInvoice(data) && !data.ComplementFactureLegacy, data.ComplementFactureColumnCount); blocks.AppendLine(string.Format("Fin_complement_facture."));
            // No opening label is written here because AppendGrandTotalTickets writes
            // "Grand_total_ticket :" with its header, so only the closing label is added.
            AppendGrandTotalTickets(blocks, data.GrandTotalTickets, true); blocks.AppendLine(string.Format("Fin_grand_total_ticket."));
            blocks.AppendLine(string.Format("Grand_total_service :")); AppendGrandTotalServices(blocks, data.GrandTotalServices, true); blocks.AppendLine(string.Format("Fin_grand_total_service."));
            blocks.AppendLine(string.Format("Grand_total_periode :")); AppendGrandTotalPeriodes(blocks, data.GrandTotalPeriodes, true); blocks.AppendLine(string.Format("Fin_grand_total_periode."));
            blocks.AppendLine(string.Format("Grand_total_periode_mensuel :")); AppendGrandTotalPeriodesMensuels(blocks, data.GrandTotalPeriodesMensuels, true); blocks.AppendLine(string.Format("Fin_grand_total_periode_mensuel."));
            blocks.AppendLine(string.Format("Grand_total_exercice :")); AppendGrandTotalExcercices(blocks, data.GrandTotalExcercices, true); blocks.AppendLine(string.Format("Fin_grand_total_exercice."));
            // These blocks appear only when their array holds at least one record. Otherwise the
            // archive contains no trace of them, not even a label.
            if (data.GrandCumulTransactions != null && data.GrandCumulTransactions.Length != 0) { blocks.AppendLine("Grand_cumul_transaction :"); AppendGrandCumulTransactions(blocks, data.GrandCumulTransactions, true); blocks.AppendLine("Fin_grand_cumul_transaction."); }
            if (data.GrandCumulPaiements != null && data.GrandCumulPaiements.Length != 0) { blocks.AppendLine("Grand_cumul_paiement :"); AppendGrandCumulPaiements(blocks, data.GrandCumulPaiements, true); blocks.AppendLine("Fin_grand_cumul_paiement."); }
            if (data.EncaissementTaux != null && data.EncaissementTaux.Length != 0) { blocks.AppendLine("Encaissement_taux :"); AppendEncaissementTaux(blocks, data.EncaissementTaux, true); blocks.AppendLine("Fin_encaissement_taux."); }
            // The advance invoice, invoice type and transmission channel blocks also need their
            // Legacy flag. Facture_acompte further needs at least one invoice line, so it never
            // appears holding only its column row.
            if (data.LegacyFactureAcompteBlock && data.AdvanceInvoices != null && HasAdvanceInvoiceLines(data.AdvanceInvoices)) { blocks.AppendLine("Facture_acompte :"); AppendAdvanceInvoices(blocks, data.AdvanceInvoices, true); blocks.AppendLine("Fin_facture_acompte."); }
            if (data.LegacyTypeFactureBlock && data.TypeFactures != null && data.TypeFactures.Length != 0) { blocks.AppendLine("Type_facture :"); AppendTypeFactures(blocks, data.TypeFactures, true); blocks.AppendLine("Fin_type_facture."); }
            if (data.LegacyCanalTransmissionBlock && data.CanauxTransmission != null && data.CanauxTransmission.Length != 0) { blocks.AppendLine("Canal_transmission :"); AppendCanauxTransmission(blocks, data.CanauxTransmission, true); blocks.AppendLine("Fin_canal_transmission."); }
            blocks.AppendLine(string.Format("Entete_note :")); AppendEnteteNotes(blocks, data.EnteteNotes, true); blocks.AppendLine(string.Format("Fin_entete_note."));
            blocks.AppendLine(string.Format("Ligne_note :")); AppendLigneNotes(blocks, data.LigneNotes, true); blocks.AppendLine(string.Format("Fin_ligne_note."));
            blocks.AppendLine(string.Format("Montant_total_note :")); AppendMontantTotalNotes(blocks, data.MontantTotalNotes, true); blocks.AppendLine(string.Format("Fin_montant_total_note."));
            blocks.AppendLine(string.Format("Entete_justif :")); AppendEnteteJustifs(blocks, data.EnteteJustifs, true); blocks.AppendLine(string.Format("Fin_entete_justif."));
            blocks.AppendLine(string.Format("Ligne_justif :")); AppendLigneJustifs(blocks, data.LigneJustifs, true); blocks.AppendLine(string.Format("Fin_ligne_justif."));
            blocks.AppendLine(string.Format("Total_justif :")); AppendTotalJustifs(blocks, data.TotalJustifs, true); blocks.AppendLine(string.Format("Fin_total_justif."));
            blocks.AppendLine(string.Format("Montant_total_justif :")); AppendMontantTotalJustifs(blocks, data.MontantTotalJustifs, true); blocks.AppendLine(string.Format("Fin_montant_total_justif."));
            blocks.AppendLine(string.Format("Reglement_justif :")); AppendReglementJustifs(blocks, data.ReglementJustifs, true); blocks.AppendLine(string.Format("Fin_reglement_justif."));
            // The six treasury blocks share one writer and differ only in their label and source
            // list.
            blocks.AppendLine(string.Format("Operation_tresorerie_avoir :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_Avoir, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_avoir."));
            blocks.AppendLine(string.Format("Operation_tresorerie_avance :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_Avance, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_avance."));
            blocks.AppendLine(string.Format("Operation_tresorerie_cartecadeau :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_CarteCadeau, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_cartecadeau."));
            blocks.AppendLine(string.Format("Operation_tresorerie_cartekdo :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_CarteKdo, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_cartekdo."));
            blocks.AppendLine(string.Format("Operation_tresorerie_afacturer :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_AFacturer, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_afacturer."));
            blocks.AppendLine(string.Format("Operation_tresorerie_compteclient :")); AppendOperationTresoreries(blocks, data.OperationTresoreries_CompteClient, true); blocks.AppendLine(string.Format("Fin_operation_tresorerie_compteclient."));
            // The audit trail and the technical journal keep only events within the archive
            // period, inclusive at both ends.
            blocks.AppendLine(string.Format("Piste_audit :")); AppendNotFlushablePosMachineEvents(blocks, data, true); blocks.AppendLine(string.Format("Fin_piste_audit."));
            blocks.AppendLine(string.Format("Journal_technique :")); AppendFlushablePosMachineEvents(blocks, data, true); blocks.AppendLine(string.Format("Fin_journal_technique."));

            // The daily archive index is written only when at least one entry exists, and it is
            // always the last block.
            if (data.ArchiveJournalieres != null && data.ArchiveJournalieres.Length > 0)
            {
                blocks.AppendLine("Archive_journaliere :");
                AppendArchiveJournalieres(blocks, data.ArchiveJournalieres, true);
                blocks.AppendLine("Fin_archive_journaliere.");
            }

            // The blocks' text is appended after the header, and the header builder is what the
            // method returns.
            header.Append(blocks);

            return header;
        }

        /// <summary>
        /// Writes the Archive_journaliere rows with seven columns. Both period dates use
        /// "yyyyMMddHHmmss" in the invariant culture, and the other fields are written as they
        /// stand.
        /// </summary>
        public static StringBuilder AppendArchiveJournalieres(StringBuilder sb, ArchiveJournaliere[] archiveJournalieres, bool withHeaders)
        {
            if (withHeaders)
            {
                sb.Append("Periode").Append("\t");
                sb.Append("Periode_debut").Append("\t");
                sb.Append("Periode_fin").Append("\t");
                sb.Append("Fichier").Append("\t");
                sb.Append("Empreinte").Append("\t");
                sb.Append("Signature").Append("\t");
                sb.Append("Etat");
                sb.AppendLine();
            }

            if (archiveJournalieres != null)
            {
                string dateFormat = "yyyyMMddHHmmss";

                foreach (ArchiveJournaliere a in archiveJournalieres)
                {
                    sb.Append(a.Periode).Append("\t");
                    sb.Append(a.Periode_debut.ToString(dateFormat, CultureInfo.InvariantCulture)).Append("\t");
                    sb.Append(a.Periode_fin.ToString(dateFormat, CultureInfo.InvariantCulture)).Append("\t");
                    sb.Append(a.Fichier).Append("\t");
                    sb.Append(a.Empreinte).Append("\t");
                    sb.Append(a.Signature).Append("\t");
                    sb.Append(a.Etat);
                    sb.AppendLine();
                }
            }

            return sb;
        }

        /// <summary>
        /// Returns the SHA-256 hash of the bytes as 64 lowercase hex characters with no separators.
        /// BitConverter writes pairs such as "AB-01", which become "ab01" here. The hash object is
        /// disposed by the using block.
        /// </summary>
        public static string ComputeFileFootPrint(byte[] content)
        {
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(content)).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// Returns the archive signature stored in a file's header. Lines are decoded as UTF-8 and
        /// read until the first line that ends with " :", which is the first block label, so column
        /// rows and block data are never searched. The text after "Signature :" is trimmed, so
        /// "Signature : ABC" gives "ABC". When no such line exists, an empty string is returned.
        /// </summary>
        public static string ReadArchiveFileSignature(byte[] content)
        {
            using (var reader = new System.IO.StreamReader(new System.IO.MemoryStream(content), System.Text.Encoding.UTF8))
            {
                string line;
                // The null test runs first, so the end of the content stops the loop before
                // EndsWith is called.
                while ((line = reader.ReadLine()) != null && line.EndsWith(" :") == false)
                {
                    // "Constituant_signature : ..." does not start with this prefix, so only the
                    // Signature line itself can match.
                    if (line.StartsWith("Signature :"))
                        return line.Substring("Signature :".Length).Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Lists one entry per day, in the order of days. Each entry points to the daily archive
        /// file found on disk for that period number and machine. Missing files give an entry
        /// marked "MANQUANTE" with empty file, footprint and signature. Found files are read in
        /// full, hashed, and marked "PRESENTE".
        /// </summary>
        public static ArchiveJournaliere[] BuildArchiveJournalieres(System.Collections.Generic.IEnumerable<GrandTotalPeriode> days, string archivesDirPath, string machineIndex)
        {
            // For example, a machineIndex of "2" gives the marker "_ARCHIVE_QUOTIDIENNE_2_". File
            // names must contain it followed by the period text and ".txt".
            string marker = "_ARCHIVE_QUOTIDIENNE_" + machineIndex + "_";
            // last state wins: the lexically greatest file name per period
            var archiveFiles = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            // Only the top level of the directory is searched. A missing directory makes
            // Directory.GetFiles throw, so no entry is built at all.
            foreach (string file in System.IO.Directory.GetFiles(archivesDirPath, "*" + marker + "*.txt"))
            {
                string name = System.IO.Path.GetFileName(file);
                int index = name.IndexOf(marker, System.StringComparison.Ordinal);
                // The marker position and the ".txt" ending are checked again because the
                // substring arithmetic below depends on both. Without them the computed length
                // could be negative.
                if (index < 0 || !name.EndsWith(".txt", System.StringComparison.OrdinalIgnoreCase))
                    continue;

                // The period is the text between the first marker occurrence and ".txt". For
                // example, "X_ARCHIVE_QUOTIDIENNE_2_42.txt" with machineIndex "2" yields "42".
                string period = name.Substring(index + marker.Length, name.Length - index - marker.Length - ".txt".Length);
                string previous;
                // For example, "A_ARCHIVE_QUOTIDIENNE_2_42.txt" and
                // "B_ARCHIVE_QUOTIDIENNE_2_42.txt" both map to period "42", and the B file is
                // kept. Period keys ignore case, but the choice between names uses an ordinal
                // comparison, where capital letters sort before lowercase ones.
                if (!archiveFiles.TryGetValue(period, out previous)
                    || string.CompareOrdinal(name, System.IO.Path.GetFileName(previous)) > 0)
                    archiveFiles[period] = file;
            }

            var result = new System.Collections.Generic.List<ArchiveJournaliere>();
            foreach (GrandTotalPeriode day in days)
            {
                // Each entry starts out as missing, with empty strings rather than nulls, so a day
                // without a file still produces a complete row.
                var entry = new ArchiveJournaliere
                {
                    Periode = day.Numero_periode,
                    Periode_debut = day.Date_debut,
                    Periode_fin = day.Date_fin,
                    Fichier = string.Empty,
                    Empreinte = string.Empty,
                    Signature = string.Empty,
                    Etat = "MANQUANTE"
                };

                string file;
                // The period number is looked up without regard to case, matching how the
                // dictionary was built.
                if (archiveFiles.TryGetValue(day.Numero_periode, out file))
                {
                    // The same bytes feed both the footprint and the signature, so the two
                    // describe the same read of the file.
                    byte[] content = System.IO.File.ReadAllBytes(file);

                    entry.Fichier = System.IO.Path.GetFileName(file);
                    entry.Empreinte = ComputeFileFootPrint(content);
                    entry.Signature = ReadArchiveFileSignature(content);
                    entry.Etat = "PRESENTE";
                }

                result.Add(entry);
            }

            // The array has exactly one entry per item of days. A period that appears twice in
            // days therefore appears twice here.
            return result.ToArray();
        }
    }
}
