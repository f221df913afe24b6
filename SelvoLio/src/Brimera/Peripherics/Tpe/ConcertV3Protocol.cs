using System.ComponentModel.DataAnnotations;

namespace Brimera.Peripherics.Tpe
{
    /// <summary>
    /// Message model for the terminal protocol. Each named field is a ConvertV3Tag whose TagName
    /// matches the property name, and every tag created here points back to its owning message
    /// through Message.
    /// </summary>
    public class ConcertV3Message
    {
        /// <summary>
        /// Starts empty and is not filled by the constructor, so creating tags alone never adds
        /// anything here. Whatever code assigns values decides which tags appear in this list.
        /// </summary>
        public List<ConvertV3Tag> ValuedTags { get; set; } = new List<ConvertV3Tag>();

        /// <summary>
        /// Creates one tag for every protocol field except BI, ZA and the ZT list entries. BI and
        /// ZA stay null until assigned, so code that walks all tag properties must handle null for
        /// those two.
        /// </summary>
        public ConcertV3Message()
        {
            // The TagName string must equal the property name. Copying a line without changing
            // both names sends a value under the wrong protocol field.
            AA = new ConvertV3Tag() { TagName = "AA", Message = this };
            AB = new ConvertV3Tag() { TagName = "AB", Message = this };
            AC = new ConvertV3Tag() { TagName = "AC", Message = this };
            AD = new ConvertV3Tag() { TagName = "AD", Message = this };
            AE = new ConvertV3Tag() { TagName = "AE", Message = this };
            AF = new ConvertV3Tag() { TagName = "AF", Message = this };
            AG = new ConvertV3Tag() { TagName = "AG", Message = this };
            AH = new ConvertV3Tag() { TagName = "AH", Message = this };
            AI = new ConvertV3Tag() { TagName = "AI", Message = this };
            AJ = new ConvertV3Tag() { TagName = "AJ", Message = this };
            AK = new ConvertV3Tag() { TagName = "AK", Message = this };
            AL = new ConvertV3Tag() { TagName = "AL", Message = this };
            AM = new ConvertV3Tag() { TagName = "AM", Message = this };
            AN = new ConvertV3Tag() { TagName = "AN", Message = this };
            BA = new ConvertV3Tag() { TagName = "BA", Message = this };
            BB = new ConvertV3Tag() { TagName = "BB", Message = this };
            BC = new ConvertV3Tag() { TagName = "BC", Message = this };
            BD = new ConvertV3Tag() { TagName = "BD", Message = this };
            BE = new ConvertV3Tag() { TagName = "BE", Message = this };
            BF = new ConvertV3Tag() { TagName = "BF", Message = this };
            BH = new ConvertV3Tag() { TagName = "BH", Message = this };
            CA = new ConvertV3Tag() { TagName = "CA", Message = this };
            CB = new ConvertV3Tag() { TagName = "CB", Message = this };
            CC = new ConvertV3Tag() { TagName = "CC", Message = this };
            CD = new ConvertV3Tag() { TagName = "CD", Message = this };
            CE = new ConvertV3Tag() { TagName = "CE", Message = this };
            CF = new ConvertV3Tag() { TagName = "CF", Message = this };
            CG = new ConvertV3Tag() { TagName = "CG", Message = this };
            CH = new ConvertV3Tag() { TagName = "CH", Message = this };
            CI = new ConvertV3Tag() { TagName = "CI", Message = this };
            CJ = new ConvertV3Tag() { TagName = "CJ", Message = this };
            CK = new ConvertV3Tag() { TagName = "CK", Message = this };
            CZ = new ConvertV3Tag() { TagName = "CZ", Message = this };

            // Starts as an empty list, so callers can add entries without a null check. Nothing
            // here fixes a count or a naming rule for these entries.
            ZTs = new List<ConvertV3Tag>();
        }

        /// <summary>
        /// The Display names hold the protocol's French field labels and can be read through
        /// reflection. Changing them changes any label built from this attribute, not the tag code
        /// sent to the terminal.
        /// </summary>
        [Display(Name = "PAN")]
        public ConvertV3Tag AA { get; set; }

        /// <summary>
        /// Facultatif. Format AAMM (ex : 1216 pour 12/2016)
        /// </summary>
        [Display(Name = "Date de fin de validité")]
        public ConvertV3Tag AB { get; set; }

        /// <summary>
        /// Like AA, AC has only a Display label and no summary. Its tag is still created in the
        /// constructor.
        /// </summary>
        [Display(Name = "Numéro d’autorisation")]
        public ConvertV3Tag AC { get; set; }

        /// <summary>
        /// Facultatif. À renseigner si le paiement ou remboursement a fait l’objet d’une saisie du cmc7 sur le
        /// terminal.
        /// </summary>
        [Display(Name = "Piste cmc7")]
        public ConvertV3Tag AD { get; set; }

        /// <summary>
        /// Facultatif.Indication du statut de l’action réalisée par le terminal (ex. du timeout du TPE lors de sa
        /// demande d’autorisation : Ã€ -1 HOST ERROR). Voir liste des codes en annexe
        /// </summary>
        [Display(Name = "Statut de l’Action ")]
        public ConvertV3Tag AE { get; set; }

        /// <summary>
        /// Facultatif.Information de la caisse sur le déroulement de l’action. (1 octet pour type message + x octets
        /// libres) Voir liste des codes en annexe
        /// </summary>
        [Display(Name = "Complément Statut de l’action")]
        public ConvertV3Tag AF { get; set; }

        /// <summary>
        /// Obligatoire si le TPE est équipé d’une passerelle FNCI. Réponse à renvoyer au TPE pour qu’il complète
        /// la télécollecte Carte Bleue par l’envoi d’un message à la passerelle FNCI. 4 octets :   OK :ð‘‚ð‘‚ð‘‚ð‘‚ . KO
        /// :ð¾ð¾ð¾ð¾
        /// </summary>
        [Display(Name = "Réponse FNCI")]
        public ConvertV3Tag AG { get; set; }

        /// <summary>
        ///  Obligatoire si le TPE est équipé d’une passerelle Garant pour les paiements par récredité. Réponse à
        ///  renvoyer au TPE pour qu’il complète le paiement par un appel à la passerelle. 4 octets :
        ///  OK :ð‘‚ð‘‚ð‘‚ð‘‚ . KO :ð¾ð¾ð¾ð¾
        /// </summary>
        [Display(Name = "Réponse Garantisseur")]
        public ConvertV3Tag AH { get; set; }

        /// <summary>
        /// AID issu de la carte bancaire
        /// </summary>
        [Display(Name = "AID de la carte")]
        public ConvertV3Tag AI { get; set; }

        /// <summary>
        /// Résultat de la Saisie opérateur Retour situé après le code retour saisie dans TK1 :
        /// Renvoyer seulement la donnée comprise entre le code retour de la saisie (TK1) et le premier« ;» compris
        /// Ex, TK1=’12 ;2133 %chaussures TK1=’3a ;ok%chaussures Ennoncé « ok%chaussures »
        /// </summary>
        [Display(Name = "Résultat Saisie")]
        public ConvertV3Tag AJ { get; set; }

        /// <summary>
        /// Donnée à afficher sur le ticket du TPE Fonction de pr-affectation des caractères dans une ligne
        /// Les couleurs sont interdites Doit être sur cette plage :20h20; 0x20àFFh Finir les lignes à imprimer par
        /// un caractère NEWLINE Il doit y’avoir 37 caractères par lignes par défaut
        /// </summary>
        [Display(Name = "Données de ticket")]
        public ConvertV3Tag AK { get; set; }

        /// <summary>
        ///  C Carte privative ou NiS Non carte au Standard EMV Type ou Tracé du champ n°2 :
        ///  N1 :
        ///  N2 :
        /// </summary>
        [Display(Name = "Type de PAN")]
        public ConvertV3Tag AL { get; set; }

        /// <summary>
        /// Si le FO a saisi : laisser racine BH vide et transmettre les infos sous la racine DH en respectant le format spécifié. Si le FO n’a pas saisi mais a reçu : dupliquer sous les deux racines (BH et BI et pour AM,AN).
        /// </summary>
        [Display(Name = "Numéro téléphone mobile client depuis TPE")]
        public ConvertV3Tag AM { get; set; }


        /// <summary>
        /// Si le FO a saisi : laisser racine BH vide et transmettre les infos sous la racine DH en respectant le format spécifié. Si le FO n’a pas saisi mais a reçu : dupliquer sous les deux racines (BH et BI et pour AM,AN).
        /// </summary>
        [Display(Name = "Adresse courriel Client depuis TPE")]
        public ConvertV3Tag AN { get; set; }

        /// <summary>
        /// En secondes. Si BA vide, prend la valeur 40s.(type : 999 – longueur 3 – max 999) Si noté 0 : pas de timeout
        /// </summary>
        [Display(Name = "Délai de Réponse")]
        public ConvertV3Tag BA { get; set; }

        /// <summary>
        /// 0 :prés autorisation ; 1 :autorisation. Si BB absent : prend la valeur 1
        /// </summary>
        [Display(Name = "Type Autorisation")]
        public ConvertV3Tag BB { get; set; }

        /// <summary>
        /// 0 : Affichage non ouvert ; 1 :Affichage spécifique TPE ouvert (valeur à prendre dans les tags ZA ou si ZA vide le tag CF ; 2 :Affichage caisse sur affichage du TPE TD, TK, TL et TM ouvert)
        /// </summary>
        [Display(Name = "Affichage Message")]
        public ConvertV3Tag BC { get; set; }

        /// <summary>
        /// En secondes. si BD vide, prend la valeur 20s. (type : 999 – longueur 3 – max 999)
        /// </summary>
        [Display(Name = "Temps d’attente")]
        public ConvertV3Tag BD { get; set; }

        /// <summary>
        ///  Sélection obligatoire pour 020TPE (vaut 1)
        ///Pour caisse protocole v3 cible ou vide
        /// </summary>
        [Display(Name = "Sélection Cible")]
        public ConvertV3Tag BE { get; set; }

        /// <summary>
        /// 0 : acceptation du paiement partiel refusée – 1 : acceptation du paiement partiel
        /// </summary>
        [Display(Name = "Acceptation paiement partiel")]
        public ConvertV3Tag BF { get; set; }

        /// <summary>
        /// Si le FO a saisi : laisser racine BH vide et transmettre les infos sous la racine DH en respectant le format
        /// spécifié Si le FO n’a pas saisi mais a reçu : dupliquer sous les deux racines (BH et BI et pour AM,AN)
        /// </summary>
        [Display(Name = "Numéro téléphone mobile client depuis Caisse")]
        public ConvertV3Tag BH { get; set; }


        /// <summary>
        /// Si le FO a saisi : laisser racine BH vide et transmettre les infos sous la racine DH en respectant le format
        /// spécifié Si le FO n’a pas saisi mais a reçu : dupliquer sous les deux racines (BH et BI et pour AM,AN)
        /// </summary>
        [Display(Name = "Adresse courriel Client depuis Caisse")]
        public ConvertV3Tag BI { get; set; }
        /// <summary>
        /// Le numéro de caisse devra avoir une taille de 2 caractères numériques. Si le numéro de caisse comporte moins de 2 caractères, le TPE ajoute un zéro sur la gauche. Si le numéro de caisse comporte plus de 2 caractères, on ne prendra en compte que les deux derniers (droite)
        /// </summary>
        [Display(Name = "Numéro de caisse")]
        public ConvertV3Tag CA { get; set; }

        /// <summary>
        /// Ã€ hauteur des 2 décimales Ex : 21 489 $50 pour 21 489,50 €
        /// </summary>
        [Display(Name = "Montant")]
        public ConvertV3Tag CB { get; set; }

        /// <summary>
        /// Numéro identifiant l’Application de la caisse (sur 10 caractères alphanumériques)
        /// </summary>
        [Display(Name = "Application")]
        public ConvertV3Tag CC { get; set; }

        /// <summary>
        /// 0 : débit COùT, 1 : crédit COùT, 2 : remboursement en annulation d’un débit, 4 pré-autorisation
        /// ‘I’ : identification
        /// </summary>
        [Display(Name = "Type Action")]
        public ConvertV3Tag CD { get; set; }

        /// <summary>
        /// Code devise au format ISO4217 :
        /// Euro : 978. Dollar : 840
        /// </summary>
        [Display(Name = "Code Devise")]
        public ConvertV3Tag CE { get; set; }

        /// <summary>
        /// Champ réservé applications caisse, à utiliser pour :
        /// - Le montant total de la transaction dans le cas un paiement fractionné (CF= 002-999). Dans ce cas la gestion des totaux sera ignorée par le TPE
        /// - L’envoi au TPE d’informations de la caisse concernant le paiement du client (ex: nb de chèques, n° ordre, n° serie, …)
        /// </summary>
        [Display(Name = "Champ Privatif")]
        public ConvertV3Tag CF { get; set; }


        /// <summary>
        /// Numéro de contrat Contractuel de l’Etablissement au format défini par le FEF. Envoyé par le système Caisse avant le paiement.
        /// </summary>
        [Display(Name = "Numéro Contrat commerçant")]
        public ConvertV3Tag CG { get; set; }

        /// <summary>
        /// CH is created in the constructor even though it has only a label and no summary.
        /// </summary>
        [Display(Name = "Numéro de référence")]
        public ConvertV3Tag CH { get; set; }
        /// <summary>
        /// Mode de lecture de la carte
        /// E : Enfileur A : Avaleur
        /// 0 : si carte piste identifiée en début de LC
        /// 0 u C : si lecture puce sans contact. 
        /// </summary>
        [Display(Name = "Mode de lecture")]
        public ConvertV3Tag CI { get; set; }


        /// <summary>
        /// Identifiant Protocole Caisse paramétré dans la Caisse. Référentiel ci-contre (à mettre impérativement à jour avec les points SP ci-contre)
        /// </summary>
        [Display(Name = "IPC identifiant Protocole Caisse")]
        public ConvertV3Tag CJ { get; set; }

        /// <summary>
        ///  Valeurs possibles
        ///  2 :TPE, 3:Caisse (valeur par défaut)
        /// </summary>
        [Display(Name = "Gestion de ticketMode d’impression ticket")]
        public ConvertV3Tag CK { get; set; }

        /// <summary>
        /// 0200 à 0320. Precise la version du protocole utilisé par la caisse (pour les errata des version actuelle de la doc)
        /// </summary>
        [Display(Name = "Version protocole utilisé")]
        public ConvertV3Tag CZ { get; set; }


        /// <summary>
        /// Texte paramétrable sur l’affichage du TPE. Max 16 caractère
        /// </summary>
        [Display(Name = "Affichage Menu Question")]
        public ConvertV3Tag ZA { get; set; }

        /// <summary>
        /// Open-ended list for repeated tags. Unlike the single fields, entries added here do not
        /// get Message set automatically, so the caller has to set it if it is needed.
        /// </summary>
        public List<ConvertV3Tag> ZTs { get; set; }
    }

    /// <summary>
    /// Allowed values for the CD action type, kept as strings because the tag carries text.
    /// Identification is the letter "I", not a digit, so CD must not be parsed as a number.
    /// </summary>
    public class ConcertTransactionType
    {
        /// <summary>
        /// "3" is never defined here. Sending 3 would be a value outside this list.
        /// </summary>
        public const string Debit = "0";
        public const string Credit = "1";
        public const string Cancellation = "2";
        public const string PreAuthorization = "4";
        public const string Identification = "I";
    }

    /// <summary>
    /// Allowed values for CZ. Each is a four-character zero-padded string within the documented
    /// range 0200 to 0320, so they must stay strings to keep the leading zero.
    /// </summary>
    public class ConcertProtocolVersion
    {
        /// <summary>
        /// A number type would turn "0200" into 200 and send a three-character version.
        /// </summary>
        public const string V0200 = "0200";
        public const string V0300 = "0300";
        public const string V0310 = "0310";
        public const string V0320 = "0320";
    }
}
