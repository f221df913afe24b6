namespace Brimera.Objects
{
    /// <summary>
    /// Contract for the top section of note data.
    /// Defines the fields shared by every note export.
    /// Field names mirror IEnteteTicket for the common set.
    /// </summary>
    public interface IEnteteNote
    {
        // ------------------------------------------------------------------
        // Common to all note exports
        // ------------------------------------------------------------------

        /// <summary>Technical identifier — always empty in exports.</summary>
        string Identifiant { get; set; }

        /// <summary>Official document number — integer, incremental per year, touch reset.</summary>
        string Numero_document { get; set; }

        /// <summary>Internal ticket reference.</summary>
        string Numero_ticket { get; set; }

        /// <summary>Fiscal software version — integer and real numbers only, min 4 decimals.</summary>
        string Version_logiciel { get; set; }

        /// <summary>Number of prints — "0" at first print, incremented by 1 at each reprint.</summary>
        string Nombre_impression { get; set; }

        /// <summary>Company / establishment name.</summary>
        string Societe { get; set; }

        /// <summary>Address — one field, elements joined with a single space.</summary>
        string Adresse { get; set; }

        /// <summary>Postal code.</summary>
        string Code_postal { get; set; }

        /// <summary>City.</summary>
        string Ville { get; set; }

        /// <summary>ISO 3166-1 alpha-2 country code, e.g. "FR".</summary>
        string Pays { get; set; }

        /// <summary>SIRET — 14 numeric characters, empty if missing.</summary>
        string Siret { get; set; }

        /// <summary>NAF code — 5 alphanumeric characters, empty if missing.</summary>
        string Code_NAF { get; set; }

        /// <summary>TVA number: [0-9]{11}-[A-Z0-9]{2}-[0-9a-zA-Z]{5}, empty if missing.</summary>
        string Numero_TVA { get; set; }

        /// <summary>Seller/waiter code — empty if none.</summary>
        string Code_vendeur { get; set; }

        /// <summary>Seller/waiter name — empty if none.</summary>
        string Nom_vendeur { get; set; }

        /// <summary>Operator code (the user who closed the document) — empty if unavailable.</summary>
        string Code_operateur { get; set; }

        /// <summary>Operator name — empty if unavailable.</summary>
        string Nom_operateur { get; set; }

        /// <summary>
        /// POS machine code.
        /// Source: SalesDocument.PosMachineExternalCode, or pos-id when empty.
        /// </summary>
        string Code_caisse { get; set; }

        /// <summary>Grouped consumption reference — empty if none.</summary>
        string Regroupement_consommation { get; set; }

        /// <summary>Number of persons — "0" if empty.</summary>
        string Nombre_client { get; set; }

        /// <summary>
        /// Timestamp of the operation: "YYYY-MM-DD hh:mm" (24 h).
        /// For Z : same as Periode_z.
        /// </summary>
        string GDH { get; set; }

        /// <summary>
        /// Operation type:
        ///   Sales        → "VENTE"
        ///   Return       → "RETOUR"
        ///   Copy         → "DUPLICATA"
        ///   X report     → "ETAT"
        ///   Service Z    → "Z-SERVICE"
        ///   Daily Z      → "Z-JOURNALIER"
        ///   Monthly Z    → "Z-MENSUEL"
        ///   Annual Z     → "Z-ANNUEL"
        /// </summary>
        string Type_operation { get; set; }

        /// <summary>
        /// Document type (versioned format code):
        ///   Sales / Return :
        ///     Ticket normal            → "SAL-T-DL10"
        ///     Ticket with chit         → "SAL-T-DL10-CPR-DL10"
        ///     Invoice first sale       → "SAL-FA-DL10"
        ///     Invoice with chit        → "SAL-FA-DL10-CPR-DL10"
        ///   Copy of sale   → "SAL-D (+ previous doc code) (+ "-CLI-DL20")"
        ///   X report — no tax:
        ///     Std / Lite / Custom (printerType 1/3/4) → "ET-EX-DL10"
        ///     Mobile / MiniPos    (printerType 2/5)   → "ET-LI-DL10"
        ///   Service Z    → "EC-SV"
        ///   Daily Z      → "EC-QT"
        ///   Monthly Z    → "EC-QM"
        ///   Annual Z     → "EC-QA"
        /// </summary>
        string Type_document { get; set; }

        /// <summary>Total count of DNOTE + LTVO + LTVH items — integer.</summary>
        string Nombre_ligne { get; set; }

        /// <summary>Computed digital signature — empty on ServicesZ.</summary>
        string Signature { get; set; }
    }
}
