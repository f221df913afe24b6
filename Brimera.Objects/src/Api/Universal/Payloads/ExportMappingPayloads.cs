using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    // Echange du controle de correspondance comptable : inventaire, import,
    // validation, activation et lecture des mappings d'export. Les donnees
    // signees (mapping) passent en JSON brut pour qu'aucune serialisation ne
    // puisse les normaliser.

    /// <summary>
    /// Ligne d'inventaire d'un mapping d'export (metadonnees seules, sans le JSON).
    /// </summary>
    [DataContract]
    public class ExportMappingSummary
    {
        /// <summary>
        /// Profile of the mapping. With Version, it identifies one mapping.
        /// </summary>
        [DataMember]
        public string Profil { get; set; }

        /// <summary>
        /// Name of the mapping.
        /// </summary>
        [DataMember]
        public string Nom { get; set; }

        /// <summary>
        /// Version within the profile.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Whether this version is the active one of its profile.
        /// </summary>
        [DataMember]
        public bool Actif { get; set; }

        /// <summary>
        /// Fingerprint of the mapping.
        /// </summary>
        [DataMember]
        public string Empreinte { get; set; }

        /// <summary>
        /// Date of the mapping.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Author of the mapping.
        /// </summary>
        [DataMember]
        public string Auteur { get; set; }

        /// <summary>
        /// Delivered flag of the mapping.
        /// </summary>
        [DataMember]
        public bool Livre { get; set; }

        /// <summary>
        /// Description of the mapping.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Date d'effet, ISO uniquement quand elle figure dans le mapping.
        /// </summary>
        [DataMember]
        public string DateEffet { get; set; }

        /// <summary>
        /// Whether this profile is the default one.
        /// </summary>
        [DataMember]
        public bool ProfilParDefaut { get; set; }
    }

    /// <summary>
    /// Lecture d'un mapping : la ligne d'inventaire et le JSON brut.
    /// </summary>
    [DataContract]
    public class GetExportMappingRequest
    {
        /// <summary>
        /// Profile of the mapping to read.
        /// </summary>
        [DataMember]
        public string Profil { get; set; }

        /// <summary>
        /// Version of the mapping to read.
        /// </summary>
        [DataMember]
        public int Version { get; set; }
    }

    /// <summary>
    /// Resultat de lecture : le JSON est <c>null</c> quand le mapping n'existe
    /// pas ou quand sa preuve n'est pas persistee.
    /// </summary>
    [DataContract]
    public class GetExportMappingResponse
    {
        /// <summary>
        /// Inventory line of the mapping read.
        /// </summary>
        [DataMember]
        public ExportMappingSummary Summary { get; set; }

        /// <summary>JSON brut, jamais re-serialise.</summary>
        [DataMember]
        public string Json { get; set; }
    }

    /// <summary>
    /// Requete d'import d'un mapping : le JSON brut signe, exactement tel que le
    /// fournisseur l'a emis.
    /// </summary>
    [DataContract]
    public class ImportExportMappingRequest
    {
        /// <summary>JSON brut du mapping signe.</summary>
        [DataMember]
        public string Json { get; set; }

        /// <summary>
        /// Demande l'activation conjointe du mapping importe.
        /// </summary>
        [DataMember]
        public bool Activate { get; set; }

        /// <summary>Acteur de la trace d'activation (obligatoire si <see cref="Activate"/>).</summary>
        [DataMember]
        public string UserLogin { get; set; }
    }

    /// <summary>
    /// Resultat de validation d'un mapping : erreurs et avertissements.
    /// </summary>
    [DataContract]
    public class ExportMappingValidationResult
    {
        /// <summary>
        /// Whether the mapping passed validation. Errors and Warnings give the details.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }

        /// <summary>Le mapping importe a ete active.</summary>
        [DataMember]
        public bool Activated { get; set; }

        /// <summary>
        /// Starts empty, never null on a new instance.
        /// </summary>
        [DataMember]
        public List<string> Errors { get; set; } = new List<string>();

        /// <summary>
        /// Warnings do not make IsValid false by themselves.
        /// </summary>
        [DataMember]
        public List<string> Warnings { get; set; } = new List<string>();

        /// <summary>Profil du mapping valide quand l'enveloppe a pu etre lue.</summary>
        [DataMember]
        public string Profil { get; set; }

        /// <summary>
        /// Version read from the envelope, together with Profil.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Fingerprint read from the envelope.
        /// </summary>
        [DataMember]
        public string Empreinte { get; set; }
    }

    /// <summary>
    /// Activation explicite d'un mapping : action distincte de l'import.
    /// </summary>
    [DataContract]
    public class ActivateExportMappingRequest
    {
        /// <summary>
        /// Profile whose version is activated.
        /// </summary>
        [DataMember]
        public string Profil { get; set; }

        /// <summary>
        /// Version to make active in that profile.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>Acteur de la trace (obligatoire).</summary>
        [DataMember]
        public string UserLogin { get; set; }
    }

    // Modeles d'export comptable et lancement de l'export comptable.

    /// <summary>
    /// Fiche resumee d'un modele d'export persiste.
    /// </summary>
    [DataContract]
    public class AccountingExportModelSummary
    {
        /// <summary>
        /// Name of the model. Saves and deletions use it as the key.
        /// </summary>
        [DataMember]
        public string Nom { get; set; }

        /// <summary>
        /// Payments source of the model.
        /// </summary>
        [DataMember]
        public string PaymentsSource { get; set; }

        /// <summary>
        /// Envoi automatique active.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool EnvoiAuto { get; set; }

        /// <summary>
        /// Destinataires, separes par des virgules.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Destinataires { get; set; }

        /// <summary>
        /// Periodicite : jour, semaine ou mois.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Periodicite { get; set; }

        /// <summary>
        /// Debut de la prochaine periode a exporter.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DebutPeriode { get; set; }

        /// <summary>
        /// Date du prochain envoi planifie.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ProchainEnvoi { get; set; }

        /// <summary>
        /// Blank recipients become null, and non-blank ones are trimmed. With EmitDefaultValue =
        /// false, a null or false value is left out of the serialized output.
        /// </summary>
        public static AccountingExportModelSummary From(Brimera.Objects.AccountingExportDataModel model)
        {
            // Copies the model; the period text comes from the accounting rules' PeriodicityOf.
            return new AccountingExportModelSummary
            {
                Nom = model.Name,
                PaymentsSource = model.PaymentsSource,
                Journaux = model.JournalCodes(),
                EnvoiAuto = model.IsAutoSend,
                Destinataires = string.IsNullOrWhiteSpace(model.ToMails) ? null : model.ToMails.Trim(),
                Periodicite = Brimera.Objects.Accounting.AccountingExportAutoSendRules.PeriodicityOf(model.PeriodType),
                DebutPeriode = model.NextBeginDate,
                ProchainEnvoi = model.NextSendDate
            };
        }

        /// <summary>Journaux du modele.</summary>
        [DataMember]
        public List<string> Journaux { get; set; } = new List<string>();
    }

    /// <summary>
    /// Creation, mise a jour ou renommage d'un modele d'export (upsert sur le nom).
    /// </summary>
    [DataContract]
    public class SaveAccountingExportModelRequest
    {
        /// <summary>
        /// Ancien nom du modele en cas de renommage ; null pour les clients qui ne
        /// l'envoient pas : <see cref="Nom"/> seul designe alors le modele.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string AncienNom { get; set; }
        /// <summary>
        /// Name after the save. Without AncienNom, the model is looked up under this name.
        /// </summary>
        [DataMember]
        public string Nom { get; set; }

        /// <summary>
        /// Profil du mapping selectionne.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Profil { get; set; }

        /// <summary>
        /// Granularite du scenario : "Detail" (ecritures individuelles) ou
        /// "Synthese" (ecritures agregees). Null = detail.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Granularity { get; set; }

        /// <summary>
        /// Source de paiements du modele : CashFund ou SalesPayments.
        /// </summary>
        [DataMember]
        public string PaymentsSource { get; set; }

        /// <summary>
        /// Envoi automatique active : null = l'appelant ne le regle pas.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? EnvoiAuto { get; set; }

        /// <summary>
        /// Recipients, separated by commas.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Destinataires { get; set; }

        /// <summary>
        /// Periodicity text: day, week or month.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Periodicite { get; set; }

        /// <summary>
        /// Start of the next period to export.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DebutPeriode { get; set; }

        /// <summary>
        /// Date of the next planned send.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ProchainEnvoi { get; set; }

        /// <summary>
        /// Journaux servant aux ecritures comptables.
        /// </summary>
        [DataMember]
        public List<string> Journaux { get; set; } = new List<string>();
    }

    /// <summary>
    /// Suppression nommee d'un modele d'export sauvegarde.
    /// </summary>
    [DataContract]
    public class DeleteAccountingExportModelRequest
    {
        /// <summary>
        /// Name of the model to delete.
        /// </summary>
        [DataMember]
        public string Nom { get; set; }
    }

    /// <summary>
    /// Lancement d'un export comptable sur une periode.
    /// </summary>
    [DataContract]
    public class RunAccountingExportRequest
    {
        /// <summary>
        /// Nom du modele d'export utilise.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Modele { get; set; }

        /// <summary>
        /// Profil du mapping d'export.
        /// </summary>
        [DataMember]
        public string Profil { get; set; }

        /// <summary>
        /// Version du mapping ; <c>0</c> designe le mapping actif du profil.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Start of the exported period.
        /// </summary>
        [DataMember]
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// End of the exported period.
        /// </summary>
        [DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Source de paiements.
        /// </summary>
        [DataMember]
        public string PaymentsSource { get; set; }

        /// <summary>
        /// Journaux exportes.
        /// </summary>
        [DataMember]
        public List<string> Journaux { get; set; }

        /// <summary>
        /// Granularite du scenario ("Detail" | "Synthese"). Null = detail.
        /// </summary>
        [DataMember]
        public string Granularity { get; set; }

        /// <summary>
        /// Envoi par mail du dossier genere, facultatif.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AccountingModelSend ModelSend { get; set; }

        /// <summary>
        /// Recipient address sent with the request; omitted from the output when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string To { get; set; }
    }

    /// <summary>
    /// Demande d'envoi du dossier par mail : destinataire, objet, corps et piece jointe.
    /// </summary>
    [DataContract]
    public class AccountingModelSend
    {
        /// <summary>
        /// Recipient address of the mail.
        /// </summary>
        [DataMember]
        public string To { get; set; }
        /// <summary>
        /// Subject of the mail.
        /// </summary>
        [DataMember]
        public string Subject { get; set; }
        /// <summary>
        /// Body of the mail.
        /// </summary>
        [DataMember]
        public string Body { get; set; }
        /// <summary>Nom du fichier joint.</summary>
        [DataMember]
        public string FileName { get; set; }
        /// <summary>Octets du dossier genere.</summary>
        [DataMember]
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// Ecriture comptable d'apercu d'un export.
    /// </summary>
    [DataContract]
    public class AccountingPreviewEntry
    {
        /// <summary>
        /// Account number of the entry.
        /// </summary>
        [DataMember]
        public string Compte { get; set; }

        /// <summary>
        /// Auxiliary account of the entry.
        /// </summary>
        [DataMember]
        public string Auxiliaire { get; set; }

        /// <summary>
        /// Date of the entry.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Label of the entry.
        /// </summary>
        [DataMember]
        public string Libelle { get; set; }

        /// <summary>
        /// Journal code of the entry.
        /// </summary>
        [DataMember]
        public string Journal { get; set; }

        /// <summary>
        /// Document reference of the entry.
        /// </summary>
        [DataMember]
        public string Piece { get; set; }

        /// <summary>
        /// Report the entry comes from.
        /// </summary>
        [DataMember]
        public string Rapport { get; set; }

        /// <summary>
        /// Debit amount of the entry.
        /// </summary>
        [DataMember]
        public decimal Debit { get; set; }

        /// <summary>
        /// Credit amount of the entry.
        /// </summary>
        [DataMember]
        public decimal Credit { get; set; }

        /// <summary>
        /// Category of the entry.
        /// </summary>
        [DataMember]
        public string Categorie { get; set; }

        /// <summary>
        /// Optional rate; null when the entry carries none.
        /// </summary>
        [DataMember]
        public decimal? Taux { get; set; }

        /// <summary>
        /// Identifier of the mapping rule that produced the entry.
        /// </summary>
        [DataMember]
        public string RuleId { get; set; }
    }
}
