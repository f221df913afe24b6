/*
 * Holds one redirection rule for each of twelve print locations (four bar, four kitchen and four
 * prepa printers) and converts the whole set to and from text through ObjectHelper. Each rule
 * property creates an empty rule the first time it is read, so callers never get null from it.
 * Assigning a different instance raises a change notification. GetRedirectionRuleByPrintLocation
 * picks the rule for an EPrintLocation through those properties. Each
 * KitchenPrinterRedirectionRule holds an on/off flag and a list of target locations, and
 * DisplayedRedirections turns that list into a comma-separated label.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class KitchenPrinterRedirectionRules : BaseObject
    {
        /// <summary>
        /// Turns stored text back into a rule set. Null or empty text yields a fresh instance whose
        /// twelve rules all start empty through the lazy getters, so the result can be used without
        /// a null check.
        /// </summary>
        public static KitchenPrinterRedirectionRules Deserialize(string dataString)
        {
            if (!string.IsNullOrEmpty(dataString))
            {
                // Serialize passes the same true flag to ObjectHelper, so the two directions stay
                // symmetric.
                return ObjectHelper.DeserializeObject<KitchenPrinterRedirectionRules>(dataString, true);
            }
            else
            {
                return new KitchenPrinterRedirectionRules();
            }
        }

        /// <summary>
        /// Inverse of Deserialize. ToString also goes through here, so printing or logging an
        /// instance produces its serialized text.
        /// </summary>
        public static string Serialize(KitchenPrinterRedirectionRules data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Leaves every backing field null; each rule is created on its first read.
        /// </summary>
        public KitchenPrinterRedirectionRules()
        {
        }

        public override string ToString()
        {
            return KitchenPrinterRedirectionRules.Serialize(this);
        }

        /// <summary>
        /// These fields start null and are filled lazily by the matching property getters. Code in
        /// this class reads the properties rather than the fields, so it never sees null.
        /// </summary>
        private KitchenPrinterRedirectionRule _Bar1_RedirectionRule;
        private KitchenPrinterRedirectionRule _Bar2_RedirectionRule;
        private KitchenPrinterRedirectionRule _Bar3_RedirectionRule;
        private KitchenPrinterRedirectionRule _Bar4_RedirectionRule;
        private KitchenPrinterRedirectionRule _Kitchen1_RedirectionRule;
        private KitchenPrinterRedirectionRule _Kitchen2_RedirectionRule;
        private KitchenPrinterRedirectionRule _Kitchen3_RedirectionRule;
        private KitchenPrinterRedirectionRule _Kitchen4_RedirectionRule;
        private KitchenPrinterRedirectionRule _Prepa1_RedirectionRule;
        private KitchenPrinterRedirectionRule _Prepa2_RedirectionRule;
        private KitchenPrinterRedirectionRule _Prepa3_RedirectionRule;
        private KitchenPrinterRedirectionRule _Prepa4_RedirectionRule;

        /// <summary>
        /// Rule for bar printer 1. The same lazy-create and notify-on-change pattern is repeated in
        /// all twelve rule properties, so any change to it has to be made in each one.
        /// </summary>
        [DataMember]
        public KitchenPrinterRedirectionRule Bar1_RedirectionRule
        {
            get
            {
                // The first read creates and stores an empty rule without raising a notification.
                // Later reads return that same instance, so edits made through it are kept in this
                // set.
                if (this._Bar1_RedirectionRule == null)
                {
                    _Bar1_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Bar1_RedirectionRule;
            }
            set
            {
                // Assigning the instance already held does nothing and fires no notification.
                // Assigning null is stored, and the next read then replaces it with a new empty
                // rule.
                if (_Bar1_RedirectionRule != value)
                {
                    _Bar1_RedirectionRule = value;
                    // The string passed is the property's own name; keep the two in step if the
                    // property is renamed.
                    NotifyPropertyChanged("Bar1_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Bar2_RedirectionRule
        {
            get
            {
                if (this._Bar2_RedirectionRule == null)
                {
                    _Bar2_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Bar2_RedirectionRule;
            }
            set
            {
                if (_Bar2_RedirectionRule != value)
                {
                    _Bar2_RedirectionRule = value;
                    NotifyPropertyChanged("Bar2_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Bar3_RedirectionRule
        {
            get
            {
                if (this._Bar3_RedirectionRule == null)
                {
                    _Bar3_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Bar3_RedirectionRule;
            }
            set
            {
                if (_Bar3_RedirectionRule != value)
                {
                    _Bar3_RedirectionRule = value;
                    NotifyPropertyChanged("Bar3_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Bar4_RedirectionRule
        {
            get
            {
                if (this._Bar4_RedirectionRule == null)
                {
                    _Bar4_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Bar4_RedirectionRule;
            }
            set
            {
                if (_Bar4_RedirectionRule != value)
                {
                    _Bar4_RedirectionRule = value;
                    NotifyPropertyChanged("Bar4_RedirectionRule");
                }
            }
        }

        /// <summary>
        /// Kitchen printer rules follow the same lazy-create and notify-on-change pattern as the
        /// bar rules above.
        /// </summary>
        [DataMember]
        public KitchenPrinterRedirectionRule Kitchen1_RedirectionRule
        {
            get
            {
                if (this._Kitchen1_RedirectionRule == null)
                {
                    _Kitchen1_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Kitchen1_RedirectionRule;
            }
            set
            {
                if (_Kitchen1_RedirectionRule != value)
                {
                    _Kitchen1_RedirectionRule = value;
                    NotifyPropertyChanged("Kitchen1_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Kitchen2_RedirectionRule
        {
            get
            {
                if (this._Kitchen2_RedirectionRule == null)
                {
                    _Kitchen2_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Kitchen2_RedirectionRule;
            }
            set
            {
                if (_Kitchen2_RedirectionRule != value)
                {
                    _Kitchen2_RedirectionRule = value;
                    NotifyPropertyChanged("Kitchen2_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Kitchen3_RedirectionRule
        {
            get
            {
                if (this._Kitchen3_RedirectionRule == null)
                {
                    _Kitchen3_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Kitchen3_RedirectionRule;
            }
            set
            {
                if (_Kitchen3_RedirectionRule != value)
                {
                    _Kitchen3_RedirectionRule = value;
                    NotifyPropertyChanged("Kitchen3_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Kitchen4_RedirectionRule
        {
            get
            {
                if (this._Kitchen4_RedirectionRule == null)
                {
                    _Kitchen4_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Kitchen4_RedirectionRule;
            }
            set
            {
                if (_Kitchen4_RedirectionRule != value)
                {
                    _Kitchen4_RedirectionRule = value;
                    NotifyPropertyChanged("Kitchen4_RedirectionRule");
                }
            }
        }

        /// <summary>
        /// Prepa printer rules, again with the same pattern.
        /// </summary>
        [DataMember]
        public KitchenPrinterRedirectionRule Prepa1_RedirectionRule
        {
            get
            {
                if (this._Prepa1_RedirectionRule == null)
                {
                    _Prepa1_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Prepa1_RedirectionRule;
            }
            set
            {
                if (_Prepa1_RedirectionRule != value)
                {
                    _Prepa1_RedirectionRule = value;
                    NotifyPropertyChanged("Prepa1_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Prepa2_RedirectionRule
        {
            get
            {
                if (this._Prepa2_RedirectionRule == null)
                {
                    _Prepa2_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Prepa2_RedirectionRule;
            }
            set
            {
                if (_Prepa2_RedirectionRule != value)
                {
                    _Prepa2_RedirectionRule = value;
                    NotifyPropertyChanged("Prepa2_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Prepa3_RedirectionRule
        {
            get
            {
                if (this._Prepa3_RedirectionRule == null)
                {
                    _Prepa3_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Prepa3_RedirectionRule;
            }
            set
            {
                if (_Prepa3_RedirectionRule != value)
                {
                    _Prepa3_RedirectionRule = value;
                    NotifyPropertyChanged("Prepa3_RedirectionRule");
                }
            }
        }

        [DataMember]
        public KitchenPrinterRedirectionRule Prepa4_RedirectionRule
        {
            get
            {
                if (this._Prepa4_RedirectionRule == null)
                {
                    _Prepa4_RedirectionRule = new KitchenPrinterRedirectionRule();
                }
                return _Prepa4_RedirectionRule;
            }
            set
            {
                if (_Prepa4_RedirectionRule != value)
                {
                    _Prepa4_RedirectionRule = value;
                    NotifyPropertyChanged("Prepa4_RedirectionRule");
                }
            }
        }

        #region " METHODS "

        /// <summary>
        /// Compares the location against each of the twelve EPrintLocation values in turn and
        /// returns the matching property. Because it goes through the property getters, a matched
        /// location always gets a stored, non-null rule, and the caller's changes stay in this set.
        /// Example: KitchenPrinter2 fails the four bar checks and the KitchenPrinter1 check, then
        /// returns Kitchen2_RedirectionRule.
        /// </summary>
        public KitchenPrinterRedirectionRule GetRedirectionRuleByPrintLocation(EPrintLocation printLocation)
        {
            if (printLocation == EPrintLocation.BarPrinter1)
            {
                return Bar1_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.BarPrinter2)
            {
                return Bar2_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.BarPrinter3)
            {
                return Bar3_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.BarPrinter4)
            {
                return Bar4_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter1)
            {
                return Kitchen1_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter2)
            {
                return Kitchen2_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter3)
            {
                return Kitchen3_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter4)
            {
                return Kitchen4_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter1)
            {
                return Prepa1_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter2)
            {
                return Prepa2_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter3)
            {
                return Prepa3_RedirectionRule;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter4)
            {
                return Prepa4_RedirectionRule;
            }
            else
            {
                // Any other location gets a new empty rule that is not stored anywhere. Its
                // UseRedirection is false, its Redirections list is empty, and changes made to it
                // are not kept.
                return new KitchenPrinterRedirectionRule();
            }
        }

        #endregion
    }

    /// <summary>
    /// A single rule: a flag saying whether redirection is on, plus a list of target print
    /// locations.
    /// </summary>
    public class KitchenPrinterRedirectionRule : BaseObject
    {
        /// <summary>
        /// Defaults to false, so a newly created rule does not redirect.
        /// </summary>
        private bool _UseRedirection;
        /// <summary>
        /// Null until first read through Redirections.
        /// </summary>
        private List<EPrintLocation> _Redirections;

        public KitchenPrinterRedirectionRule()
        {
        }

        /// <summary>
        /// Switching the flag off keeps the target list, but DisplayedRedirections shows nothing
        /// while it is off.
        /// </summary>
        [DataMember]
        public bool UseRedirection
        {
            get
            {
                return _UseRedirection;
            }
            set
            {
                if (_UseRedirection != value)
                {
                    _UseRedirection = value;
                    NotifyPropertyChanged("UseRedirection");
                }
            }
        }

        [DataMember]
        public List<EPrintLocation> Redirections
        {
            get
            {
                // Created lazily so callers can add to the list directly. In-place Add or Remove
                // calls raise no notification; only assigning a whole new list does.
                if (this._Redirections == null)
                {
                    _Redirections = new List<EPrintLocation>();
                }
                return _Redirections;
            }
            set
            {
                if (_Redirections != value)
                {
                    _Redirections = value;
                    NotifyPropertyChanged("Redirections");
                    // DisplayedRedirections is derived from this list, so replacing the list also
                    // tells listeners to re-read that text.
                    NotifyPropertyChanged("DisplayedRedirections");
                }
            }
        }

        /// <summary>
        /// Built fresh on every read. It has no DataMember, so it is derived display text rather
        /// than stored data.
        /// </summary>
        public string DisplayedRedirections
        {
            get
            {
                System.Text.StringBuilder sbuilder = new System.Text.StringBuilder();
                // When redirection is off the result is an empty string, whatever the list holds.
                if (UseRedirection)
                {
                    foreach (var redir in Redirections)
                    {
                        sbuilder.AppendFormat("{0}, ", redir.GetDisplayName());
                    }
                    // Removes the trailing separator. Example: targets displayed as A and B first
                    // give "A, B, " (length 6); dropping the last two characters leaves "A, B". An
                    // empty list leaves length 0 and returns an empty string.
                    if (sbuilder.Length > 2)
                    {
                        sbuilder.Remove(sbuilder.Length - 2, 2);
                    }
                }
                return sbuilder.ToString();
            }
        }
    }
}
