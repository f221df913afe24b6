using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    ///   Version d'historique d'une mention légale : les mentions attachées à un document le
    ///   sont telles qu'elles étaient au moment de sa saisie, comme le montant de TVA.
    /// </summary>
    [DataContract]
    public class AdvanceMentionsVersion
    {
        /// <summary>
        ///   Date à laquelle cette version entre en vigueur.
        /// </summary>
        [DataMember]
        public DateTime From { get; set; }

        /// <summary>
        ///   Mention de l'acompte.
        /// </summary>
        [DataMember]
        public string FirmCommitmentMention { get; set; }

        /// <summary>
        ///   Mention de l'avance.
        /// </summary>
        [DataMember]
        public string NoInterestMention { get; set; }
    }

    /// <summary>
    ///   Configuration des acomptes / avances sur commandes client
    ///   (pourcentage, modalités de règlement, mentions légales).
    /// </summary>
    [DataContract]
    public class AdvanceSalesOrderConfig : BaseObject
    {
        /// <summary>
        ///   Mention légale de l'acompte par défaut : formulation d'engagement ferme.
        /// </summary>
        public const string DefaultFirmCommitmentMention =
            "ACOMPTE : engagement ferme, le solde reste dû";

        /// <summary>
        ///   Mention légale de l'avance par défaut.
        /// </summary>
        public const string DefaultNoInterestMention =
            "Les sommes versées d'avance ne portent pas intérêt.";

        /// <summary>
        /// Fraction rather than percent: 0.3M means 30%.
        /// </summary>
        private decimal _AdvancePercentValue = 0.3M;
        private string _AdvanceModality = "";
        private string _FirmCommitmentMention = DefaultFirmCommitmentMention;
        private string _NoInterestMention = DefaultNoInterestMention;
        private string _OrderModality = "";
        private bool _IsAdvanceSalesOrderManaged;
        private bool _IsAdvanceDisabled;

        /// <summary>
        ///   Versions historisées des mentions légales. Voir ChangeMentions.
        /// </summary>
        [DataMember]
        public List<AdvanceMentionsVersion> MentionsHistory { get; set; } = new();

        /// <summary>
        ///   Constructeur.
        /// </summary>
        public AdvanceSalesOrderConfig()
        {
        }

        /// <summary>
        ///   Deserialisation d'un objet a partir d'un string
        ///   containnant la version serialisee.
        /// </summary>
        /// <param name="configInJson">
        ///   DataObject serialise ou null
        /// </param>
        /// <returns>
        ///   DataObject deserialise
        /// </returns>
        public static AdvanceSalesOrderConfig Deserialize(string configInJson)
        {
            if (string.IsNullOrEmpty(configInJson))
            {
                return new AdvanceSalesOrderConfig();
            }
            else
            {
                return ObjectHelper.DeserializeObject<AdvanceSalesOrderConfig>(configInJson, true);
            }
        }

        /// <summary>
        ///   Serialisation d'un data-object dans un objet string.
        /// </summary>
        /// <param name="config">
        ///   DataObject a serialiser.
        /// </param>
        /// <returns>
        ///   Version serialisee du DataObject.
        /// </returns>
        public static string Serialize(AdvanceSalesOrderConfig config)
        {
            return ObjectHelper.SerializeObject(config, true);
        }

        /// <summary>
        ///   Enregistre les mentions légales courantes dans l'historique.
        ///   Seul un changement effectif est historisé : des reprises à
        ///   l'identique ne créent pas de nouvelle version.
        /// </summary>
        public void ChangeMentions(string firmCommitmentMention, string noInterestMention, DateTime now)
        {
            // Identical mentions add no version, so the same input twice leaves the history
            // unchanged.
            if (firmCommitmentMention == FirmCommitmentMention
                && noInterestMention == NoInterestMention)
            {
                return;
            }

            // Deserialized data may carry a null history.
            if (MentionsHistory == null)
            {
                MentionsHistory = new List<AdvanceMentionsVersion>();
            }

            // Entrée en vigueur tronquée à la seconde près.
            MentionsHistory.Add(new AdvanceMentionsVersion
            {
                From = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)),
                FirmCommitmentMention = firmCommitmentMention,
                NoInterestMention = noInterestMention
            });
            FirmCommitmentMention = firmCommitmentMention;
            NoInterestMention = noInterestMention;
        }

        /// <summary>
        ///   Mentions légales en vigueur à un instant donné. Les mentions à
        ///   imprimer sur un document sont celles de sa saisie, pas celles du
        ///   moment de l'impression.
        /// </summary>
        public AdvanceMentionsVersion GetMentionsAt(DateTime at)
        {
            // With no history, the current mentions apply to every date.
            if (MentionsHistory == null || MentionsHistory.Count == 0)
            {
                return new AdvanceMentionsVersion
                {
                    FirmCommitmentMention = FirmCommitmentMention,
                    NoInterestMention = NoInterestMention
                };
            }

            // Latest version in force at that instant; a date before the first version gets the
            // defaults, not the current mentions.
            return MentionsHistory
                .Where(version => version.From <= at)
                .OrderBy(version => version.From)
                .LastOrDefault()
                ?? new AdvanceMentionsVersion
                {
                    FirmCommitmentMention = DefaultFirmCommitmentMention,
                    NoInterestMention = DefaultNoInterestMention
                };
        }

        /// <summary>
        ///   Vrai quand IsAdvanceDisabled a été réglé explicitement.
        /// </summary>
        [DataMember]
        public bool IsAdvanceDisabledKnown { get; set; }

        /// <summary>
        ///   Conserve la désactivation des acomptes et avances de l'état en
        ///   place quand l'état entrant n'a pas réglé cet interrupteur.
        /// </summary>
        /// <param name="incomingJson">
        ///   Etat à écrire.
        /// </param>
        /// <param name="existingJson">
        ///   Etat en place.
        /// </param>
        /// <returns>
        ///   L'état à écrire.
        /// </returns>
        public static string KeepAdvanceSwitch(string incomingJson, string existingJson)
        {
            AdvanceSalesOrderConfig incoming = Deserialize(incomingJson);

            // The known flag is set only by the IsAdvanceDisabled setter on an actual change, so a
            // client that never touched the switch leaves it false and cannot clear a stored
            // disablement by accident.
            if (incoming.IsAdvanceDisabledKnown || string.IsNullOrEmpty(existingJson))
            {
                return incomingJson;
            }

            AdvanceSalesOrderConfig existing = Deserialize(existingJson);

            // Only a stored "disabled" is carried over; a stored "enabled" needs nothing.
            if (existing.IsAdvanceDisabled == false)
            {
                return incomingJson;
            }

            // Setting it also marks the switch as known in the output.
            incoming.IsAdvanceDisabled = true;

            // Re-serialised only in this case, so other paths return the incoming text untouched.
            return Serialize(incoming);
        }
 
  
        /// <summary>
        ///    Pourcentage de l'acompte (ex. 0.3 = 30% – ou autre)
        /// </summary>      
        [DataMember]
        public decimal AdvancePercentValue
        {
            get
            {
                return _AdvancePercentValue;
            }

            set
            {
                if (_AdvancePercentValue != value)
                {
                    _AdvancePercentValue = value;
                    NotifyPropertyChanged("AdvancePercentValue");
                }
            }
        }

        /// <summary>
        ///   Modalité de règlement à utiliser sur l'acompte.
        /// </summary>
        [DataMember]
        public string AdvanceModality
        {
            get
            {
                return _AdvanceModality;
            }

            set
            {
                if (_AdvanceModality != value)
                {
                    _AdvanceModality = value;
                    NotifyPropertyChanged("AdvanceModality");
                }
            }
        }


        /// <summary>
        ///   Mention légale « engagement ferme » de l'acompte.
        /// </summary>
        [DataMember]
        public string FirmCommitmentMention
        {
            get
            {
                return _FirmCommitmentMention;
            }

            set
            {
                if (_FirmCommitmentMention != value)
                {
                    _FirmCommitmentMention = value;
                    NotifyPropertyChanged("FirmCommitmentMention");
                }
            }
        }


        /// <summary>
        ///   Mention légale de l'avance.
        /// </summary>
        [DataMember]
        public string NoInterestMention
        {
            get
            {
                return _NoInterestMention;
            }

            set
            {
                if (_NoInterestMention != value)
                {
                    _NoInterestMention = value;
                    NotifyPropertyChanged("NoInterestMention");
                }
            }
        }


        /// <summary>
        ///   Modalité de règlement des commandes client.
        /// </summary>
        [DataMember]
        public string OrderModality
        {
            get
            {
                return _OrderModality;
            }

            set
            {
                if (_OrderModality != value)
                {
                    _OrderModality = value;
                    NotifyPropertyChanged("OrderModality");
                }
            }
        }


        /// <summary>
        ///   Si true, les acomptes sur commandes client sont gérés.
        /// </summary>
        [DataMember]
        public bool IsAdvanceSalesOrderManaged
        {
            get
            {
                return _IsAdvanceSalesOrderManaged;
            }

            set
            {
                if (_IsAdvanceSalesOrderManaged != value)
                {
                    _IsAdvanceSalesOrderManaged = value;
                    NotifyPropertyChanged("IsAdvanceSalesOrderManaged");
                }
            }
        }
        /// <summary>
        /// Interrupteur général : à true, la gestion des acomptes et avances est désactivée.
        /// Les autres réglages sont conservés.
        /// </summary>
        [DataMember]
        public bool IsAdvanceDisabled
        {
            get
            {
                return _IsAdvanceDisabled;
            }

            set
            {
                if (_IsAdvanceDisabled != value)
                {
                    _IsAdvanceDisabled = value;
                    // Setting the value back to its current value does not mark it known.
                    IsAdvanceDisabledKnown = true;
                    NotifyPropertyChanged("IsAdvanceDisabled");
                }
            }
        }

        /// <summary>
        /// Vrai si l'avance est proposée : TVA sur les débits active et
        /// interrupteur général non désactivé.
        /// </summary>
        /// <param name="vatOnDebits">Gestion de la TVA sur les débits.</param>
        /// <param name="advanceDisabled">Interrupteur général de désactivation.</param>
        public static bool IsAdvanceOffered(bool vatOnDebits, bool advanceDisabled)
        {
            return vatOnDebits && !advanceDisabled;
        }

        /// <summary>
        /// Détermine le genre d'un encaissement : un genre explicite est retenu
        /// s'il est permis ; sinon acompte quand les acomptes sont gérés et qu'il
        /// y a un client ou que l'avance n'est pas proposée, avance quand elle
        /// est proposée, null autrement.
        /// </summary>
        /// <param name="kind">Genre demandé (ACOMPTE, AVANCE ou autre).</param>
        /// <param name="depositsManaged">Gestion des acomptes active.</param>
        /// <param name="advanceOffered">Résultat de IsAdvanceOffered.</param>
        /// <param name="hasCustomer">Client connu sur le document.</param>
        public static string ResolveAdvanceKind(
            string kind,
            bool depositsManaged,
            bool advanceOffered,
            bool hasCustomer)
        {
            // An explicit kind is honoured only when allowed; it never falls back to the other
            // kind.
            if (kind == "ACOMPTE")
            {
                return depositsManaged ? "ACOMPTE" : null;
            }

            if (kind == "AVANCE")
            {
                return advanceOffered ? "AVANCE" : null;
            }

            if (depositsManaged)
            {
                // With deposits managed, a customer on the document takes precedence over an
                // offered advance.
                if (hasCustomer || advanceOffered == false)
                {
                    return "ACOMPTE";
                }
            }

            // Example: deposits managed, no customer, advance offered gives "AVANCE"; neither
            // managed nor offered gives null.
            return advanceOffered ? "AVANCE" : null;
        }

        /// <summary>
        ///   Forme courte.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
