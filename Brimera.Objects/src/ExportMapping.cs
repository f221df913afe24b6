/*
 * Describes an accounting export mapping that Newtonsoft reads from and writes to JSON. It holds a
 * header, journals, a chart of accounts keyed by an internal code, VAT regime settings, links from
 * payment types to accounts, writing rules with entry templates, and controls run before the
 * export. Accounts are tied to modes, rules and templates only by matching string codes. Every
 * collection and nested object starts non-null. A new mapping therefore serializes with empty
 * arrays, and a file that leaves out a section reads back with an empty default; an explicit null
 * in the file still replaces that default.
 */
namespace Brimera.Objects
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Fichier de mapping d'export (plan comptable + regle d'ecriture).
    /// Schema versionne (meta.schema).
    /// </summary>
    public class ExportMapping
    {
        /// <summary>
        /// This is the current format number, and it is also the value a new ExportMappingMeta puts
        /// in Schema.
        /// </summary>
        public const int SchemaVersion = 1;

        [JsonProperty("meta")]
        public ExportMappingMeta Meta { get; set; } = new ExportMappingMeta();

        [JsonProperty("journaux")]
        public List<ExportJournal> Journaux { get; set; } = new List<ExportJournal>();

        [JsonProperty("comptes")]
        public List<ExportAccount> Comptes { get; set; } = new List<ExportAccount>();

        [JsonProperty("regime")]
        public ExportRegime Regime { get; set; } = new ExportRegime();

        [JsonProperty("modes")]
        public List<ExportModeAccount> Modes { get; set; } = new List<ExportModeAccount>();

        [JsonProperty("regles")]
        public List<ExportRule> Regles { get; set; } = new List<ExportRule>();

        [JsonProperty("controles")]
        public List<ExportControl> Controles { get; set; } = new List<ExportControl>();
    }

    /// <summary>
    /// En-tete du mapping.
    /// </summary>
    public class ExportMappingMeta
    {
        /// <summary>
        /// Defaults to SchemaVersion, so a file whose meta has no "schema" key reads as format 1,
        /// not 0.
        /// </summary>
        [JsonProperty("schema")]
        public int Schema { get; set; } = ExportMapping.SchemaVersion;

        [JsonProperty("profil")]
        public string Profil { get; set; }

        [JsonProperty("nom")]
        public string Nom { get; set; }

        /// <summary>
        /// A plain int with no initializer, so it stays 0 when the JSON leaves it out.
        /// </summary>
        [JsonProperty("version")]
        public int Version { get; set; }

        /// <summary>
        /// Kept as the raw string from the file; this class does no date parsing or format check.
        /// </summary>
        [JsonProperty("dateEffet")]
        public string DateEffet { get; set; }

        [JsonProperty("regimeAttendu")]
        public string RegimeAttendu { get; set; }
    }

    public class ExportJournal
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("libelle")]
        public string Libelle { get; set; }

        /// <summary>VE (vente) ou BQ (banque).</summary>
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class ExportAccount
    {
        /// <summary>Cle interne du compte, referencee par les modes, les regles et les controles.</summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>Numero comptable emis dans le fichier.</summary>
        [JsonProperty("numero")]
        public string Numero { get; set; }

        [JsonProperty("libelle")]
        public string Libelle { get; set; }

        /// <summary>revenu, dette, tva_dfmoor, tva_dfmasur, tva_dfmoms, tva_ddmoor, tva_ddmasur, banque, caisse, charge, tva_recuperable, client, fournisseur.</summary>
        [JsonProperty("nature")]
        public string Nature { get; set; }
    }

    public class ExportModeAccount
    {
        /// <summary>PAYMENT_TYPE_ID du PaymentType.</summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>Code du compte dans Comptes[].</summary>
        [JsonProperty("compte")]
        public string Compte { get; set; }
    }

    /// <summary>
    /// Source defaults to "etablissement" when the file leaves it out. ParCategorie starts empty,
    /// and its keys and values are plain strings that are not checked against the two documented
    /// values.
    /// </summary>
    public class ExportRegime
    {
        /// <summary>etablissement | famille.</summary>
        [JsonProperty("source")]
        public string Source { get; set; } = "etablissement";

        /// <summary>PREPARATION_LOCATION_ID → encaissements | debits.</summary>
        [JsonProperty("parCategorie")]
        public Dictionary<string, string> ParCategorie { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// Regle d'ecriture : selecteur + regroupement + gabarits.
    /// </summary>
    public class ExportRule
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>items | paiements.</summary>
        [JsonProperty("famille")]
        public string Famille { get; set; }

        [JsonProperty("quand")]
        public string Quand { get; set; }

        /// <summary>
        /// Starts as an empty list, so a rule with no grouping keys still has a non-null list to
        /// loop over.
        /// </summary>
        [JsonProperty("regrouper")]
        public List<string> Regrouper { get; set; } = new List<string>();

        /// <summary>
        /// DefaultValueHandling.Ignore leaves false out when writing, so only rules where SurChoix
        /// is true carry the key. NullValueHandling.Ignore skips a JSON null when reading, which
        /// leaves false in place instead of trying to put null into a bool.
        /// </summary>
        [JsonProperty("surChoix", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool SurChoix { get; set; }

        [JsonProperty("ecritures")]
        public List<ExportEntryTemplate> Ecritures { get; set; } = new List<ExportEntryTemplate>();
    }

    public class ExportEntryTemplate
    {
        [JsonProperty("journal")]
        public string Journal { get; set; }

        /// <summary>Code du compte dans Comptes[].</summary>
        [JsonProperty("compte")]
        public string Compte { get; set; }

        /// <summary>Jeton de l'auxiliaire client/fournisseur (ex. "{auxiliaire}").</summary>
        [JsonProperty("auxiliaire")]
        public string Auxiliaire { get; set; }

        /// <summary>D ou C.</summary>
        [JsonProperty("sens")]
        public string Sens { get; set; }

        /// <summary>
        /// Has no ignore settings, so unlike SurChoix this flag is written even when it is false.
        /// </summary>
        [JsonProperty("sensFixe")]
        public bool SensFixe { get; set; }

        /// <summary>Jeton de montant (ex. "{montant_ttc}").</summary>
        [JsonProperty("montant")]
        public string Montant { get; set; }

        [JsonProperty("libelle")]
        public string Libelle { get; set; }

        [JsonProperty("complement")]
        public string Complement { get; set; }

        [JsonProperty("piece")]
        public string Piece { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }
    }

    /// <summary>
    /// Garde prealable : controle avant generation de l'export.
    /// </summary>
    public class ExportControl
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("parametres")]
        public Dictionary<string, string> Parametres { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// A control whose JSON has no "gravite" key keeps "bloquant".
        /// </summary>
        [JsonProperty("gravite")]
        public string Gravite { get; set; } = "bloquant";
    }
}
