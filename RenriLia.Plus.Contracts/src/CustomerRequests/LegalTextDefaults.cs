/*
 * Supplies the default French terms of use and privacy notice for a merchant's portal, each as
 * nine numbered sections joined by blank lines. Brace tokens stand where merchant details go.
 * Terms takes a premium flag that widens the service description and adds the expense-note rule,
 * while Privacy has a single form. Both return text with the tokens still in place. Resolve is the
 * separate step that swaps each token for a merchant value, so it works on any text holding them,
 * and Placeholders lists exactly the tokens Resolve handles.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Defaults for the two texts a merchant must publish on its portal. Premium
/// writes a fuller version of the terms: its clients ask for documents the
/// stock text does not cover.
/// </summary>
public static class LegalTextDefaults
{
    /// <summary>
    /// Each token is both a literal typed inside the default texts and the search string Resolve
    /// replaces. Changing a value here without changing the matching literal in Terms or Privacy
    /// leaves that literal unresolved in the output.
    /// </summary>
    public const string MerchantName = "{MerchantName}";
    public const string MerchantSiret = "{MerchantSiret}";
    public const string MerchantAddress = "{MerchantAddress}";
    /// <summary>
    /// In the texts this token follows the address with no separator, as in
    /// "{MerchantAddress}{MerchantContact}.", because Resolve supplies the leading comma and space
    /// itself, or nothing when no email is given.
    /// </summary>
    public const string MerchantContact = "{MerchantContact}";
    /// <summary>
    /// Both year tokens are filled from integers in Resolve. The privacy text follows each with
    /// "an(s)", so the same wording fits one year or several.
    /// </summary>
    public const string AnonymizationYears = "{AnonymizationYears}";
    public const string PurgeYears = "{PurgeYears}";

    /// <summary>
    /// Joins nine sections with a blank line between them. The premium flag changes two spots.
    /// Section 1 offers an invoice, an expense note or a digital ticket instead of only a company
    /// invoice. Section 4 gains the rule that an expense note cannot exceed the merchant's pre-tax
    /// ceiling or be electronic. With the flag off, section 4 inserts string.Empty instead, so the
    /// following sentence joins the previous one directly. That sentence starts with a space for
    /// this reason. Only the name, address and contact tokens appear here.
    /// </summary>
    public static string Terms(bool isPremium) => string.Join(
        "\n\n",
        "1. Objet du service\n" + (isPremium
            ? "Ce portail permet au client de l'établissement {MerchantName} de "
              + "demander, à partir du QR code de son ticket de caisse, un justificatif "
              + "de son achat : facture, note de frais ou ticket dématérialisé."
            : "Ce portail permet au client de l'établissement {MerchantName} de "
              + "demander, à partir du QR code de son ticket de caisse, la facture de "
              + "son achat au nom de sa société."),
        "2. Accès et gratuité\n"
            + "Le service est gratuit et sans création de compte. Il est accessible "
            + "par le QR code imprimé sur le ticket ou affiché en caisse. Un QR code "
            + "modifié ou illisible est refusé.",
        "3. Déroulement d'une demande\n"
            + "Vous saisissez les informations nécessaires au justificatif et votre "
            + "adresse e-mail, puis vous validez. Vous recevez aussitôt un accusé de "
            + "réception contenant un lien de suivi. L'établissement traite ensuite la "
            + "demande, et le document vous est envoyé par e-mail. Il n'est pas "
            + "téléchargeable depuis ce portail. Aucun délai de traitement n'est "
            + "garanti ; le lien de suivi indique où en est votre demande.",
        "4. Règles applicables\n"
            + "Un ticket ne peut donner lieu qu'à un seul justificatif, au nom d'une "
            + "seule entreprise. Une demande déjà en cours pour un ticket empêche d'en "
            + "déposer une seconde."
            + (isPremium
                ? " Une note de frais n'est pas une facture : elle ne peut pas être "
                  + "délivrée au-delà du plafond hors taxe fixé par l'établissement, ni "
                  + "au format électronique. Au-delà de ce montant, une facture doit être "
                  + "demandée."
                : string.Empty)
            + " Le justificatif reprend strictement le contenu du ticket enregistré par la "
            + "caisse : articles, montants et taxes ne peuvent pas être modifiés.",
        "5. Facture électronique\n"
            + "Lorsque l'entreprise destinataire dispose d'un numéro SIREN, la facture "
            + "peut être établie au format électronique (Factur-X). Elle est alors "
            + "transmise par une plateforme agréée, et ses données sont communiquées à "
            + "l'administration fiscale, comme la loi l'impose. Sans numéro SIREN, la "
            + "facture est établie au format PDF et l'adresse complète du destinataire "
            + "est obligatoire.",
        "6. Exactitude des informations\n"
            + "Vous vous engagez à fournir des informations exactes. L'établissement "
            + "{MerchantName} ne peut être tenu responsable des conséquences d'une "
            + "erreur de saisie de votre part, notamment une adresse e-mail erronée ou "
            + "des informations d'entreprise inexactes. Une fois le justificatif émis, "
            + "toute correction se demande directement à l'établissement.",
        "7. Preuve de votre acceptation\n"
            + "La date et l'heure d'affichage des présentes conditions, la date et "
            + "l'heure de votre acceptation, ainsi que la version des textes acceptés, "
            + "sont enregistrées et conservées avec votre demande.",
        "8. Évolution des conditions\n"
            + "Ces conditions peuvent évoluer. La version applicable à votre demande "
            + "est celle que vous avez acceptée au moment de la valider.",
        "9. Contact et droit applicable\n"
            + "Pour toute question : {MerchantName}, {MerchantAddress}"
            + "{MerchantContact}. Les présentes conditions sont soumises au droit "
            + "français.");

    /// <summary>
    /// Same layout as Terms, with no premium variant. Unlike Terms, it uses every token, including
    /// the SIRET and both year counts. Section 7 fills the anonymization and purge periods from
    /// tokens, while the ten-year invoice retention is fixed wording.
    /// </summary>
    public static string Privacy() => string.Join(
        "\n\n",
        "1. Responsable du traitement\n"
            + "Vos données sont traitées sous la responsabilité de l'établissement "
            + "{MerchantName} (SIRET : {MerchantSiret}), {MerchantAddress}.",
        "2. Données traitées\n"
            + "Les informations que vous saisissez : adresse e-mail, nom ou raison "
            + "sociale, numéro SIREN ou SIRET, adresse, et le cas échéant nom d'un "
            + "contact et téléphone. Les données du ticket concerné : numéro, date, "
            + "montants et mode de règlement. La preuve de votre acceptation des "
            + "conditions : dates, heures et version des textes. Aucune autre donnée "
            + "n'est collectée, et aucun traceur publicitaire n'est déposé.",
        "3. Finalités et bases légales\n"
            + "Établir et vous envoyer le justificatif demandé, et vous informer de son "
            + "avancement : ce traitement est nécessaire à l'exécution de votre "
            + "demande. Établir, transmettre et conserver les factures : ce traitement "
            + "répond aux obligations légales et fiscales de l'établissement. Vos "
            + "données ne sont utilisées ni pour de la prospection commerciale, ni "
            + "pour une décision automatisée.",
        "4. Caractère obligatoire des informations\n"
            + "Les informations signalées comme obligatoires sont exigées par la "
            + "réglementation sur la facturation. Sans elles, le justificatif ne peut "
            + "pas être établi.",
        "5. Destinataires\n"
            + "L'établissement émetteur. Ses prestataires techniques, agissant pour son "
            + "compte et sur ses instructions : l'éditeur du logiciel de caisse "
            + "CarréPOS, son hébergeur et son service d'envoi d'e-mails. Pour une "
            + "facture électronique : la plateforme agréée de l'établissement, celle "
            + "du destinataire et l'administration fiscale. La recherche d'entreprise "
            + "interroge le répertoire public SIRENE de l'INSEE, auquel seul le texte "
            + "recherché est transmis.",
        "6. Lieu de traitement\n"
            + "Vos données sont hébergées et traitées au sein de l'Union européenne.",
        "7. Durées de conservation\n"
            + "Les données de votre demande sont anonymisées au bout de "
            + "{AnonymizationYears} an(s), puis définitivement supprimées au bout de "
            + "{PurgeYears} an(s). La facture elle-même est conservée dix ans par "
            + "l'établissement, comme la loi l'exige.",
        "8. Vos droits\n"
            + "Vous disposez d'un droit d'accès, de rectification, d'effacement, de "
            + "limitation, d'opposition et de portabilité, ainsi que du droit de définir "
            + "le sort de vos données après votre décès. Ces droits ne font pas "
            + "obstacle aux obligations légales de conservation des factures. Pour les "
            + "exercer, adressez-vous à : {MerchantName}, {MerchantAddress}"
            + "{MerchantContact}.",
        "9. Réclamation\n"
            + "Si vous estimez, après avoir contacté l'établissement, que vos droits ne "
            + "sont pas respectés, vous pouvez adresser une réclamation à la CNIL : "
            + "www.cnil.fr.");

    /// <summary>The placeholders a merchant may use.</summary>
    public static readonly IReadOnlyList<string> Placeholders =
    [
        MerchantName, MerchantSiret, MerchantAddress, MerchantContact,
        AnonymizationYears, PurgeYears,
    ];

    public static string Resolve(
        string text,
        string merchantName,
        string merchantSiret,
        string merchantAddress,
        string contactEmail,
        int anonymizationYears,
        int purgeYears) => text
        .Replace(MerchantName, merchantName)
        .Replace(MerchantSiret, merchantSiret)
        .Replace(MerchantAddress, merchantAddress)
        .Replace(
            MerchantContact,
            string.IsNullOrWhiteSpace(contactEmail) ? string.Empty : ", " + contactEmail.Trim())
        .Replace(AnonymizationYears, anonymizationYears.ToString())
        .Replace(PurgeYears, purgeYears.ToString());
}
