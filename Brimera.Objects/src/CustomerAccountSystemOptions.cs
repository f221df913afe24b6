/*
 * Holds the customer-account settings as a data-contract object that is turned into JSON and back
 * through ObjectHelper. Each stored property's setter raises a change notification only when the
 * value really changes, and also notifies the matching Displayed property that depends on it. The
 * Displayed properties have no backing field; they rebuild their text from the stored value on
 * every read, through the enum's display name, CustomerOptionsManager or Customer. ToString
 * returns the same JSON as Serialize.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Brimera.ApplicationObjects;
using System.Windows;

namespace Brimera.Objects
{
    // Options de gestion des comptes clients
    [DataContract]
    public class CustomerAccountSystemOptions : BaseObject
    {
        EBillGroupComputeMethod _BillGroupComputeMethod;
        string _DefaultCustomerOptions;
        string _DefaultCustomerCashInMethod;
        decimal? _DefaultEmployerGrantValue;
        int _EmployerGrantMode;
        decimal? _AccountBalanceMinLimit;
        decimal? _DefaultAuthorizedOutstanding;

        /// <summary>
        /// An empty or null string is not handed to ObjectHelper; it gives a new instance that
        /// carries the constructor defaults.
        /// </summary>
        public static CustomerAccountSystemOptions Deserialize(string dataInJson) 
        {
            if (string.IsNullOrEmpty(dataInJson) == true)
            {
                return new CustomerAccountSystemOptions();
            }

            return ObjectHelper.DeserializeObject<CustomerAccountSystemOptions>(dataInJson, true);
        }

        /// <summary>
        /// Uses the same true flag as Deserialize, so text written here is read back with the same
        /// settings.
        /// </summary>
        public static string Serialize(CustomerAccountSystemOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public static string S_GetDisplayedBillGroupComputeMethod(EBillGroupComputeMethod billGroupComputeMethod)
        {
            return billGroupComputeMethod.GetDisplayName();
        }

        /// <summary>
        /// Only the cash-in method and the options code get values here. The enum and
        /// EmployerGrantMode start at zero, and the three nullable amounts start null, so a new
        /// instance applies no balance or outstanding limit.
        /// </summary>
        public CustomerAccountSystemOptions()
        {
            _DefaultCustomerCashInMethod = Customer.CashInMethod_TotalReceiptAmount;
            _DefaultCustomerOptions = CustomerOptionCodes.Option_DIRC;
        }

        [DataMember]
        public EBillGroupComputeMethod BillGroupComputeMethod
        {
            get
            {
                return _BillGroupComputeMethod;
            }
            set
            {
                // Comparing before assigning keeps a write of the same value from raising
                // notifications.
                if (_BillGroupComputeMethod != value)
                {
                    _BillGroupComputeMethod = value;
                    NotifyPropertyChanged("BillGroupComputeMethod");
                    // DisplayedBillGroupComputeMethod is derived from this field and has no
                    // setter, so this second notification is the only way bound views learn that
                    // its text changed.
                    NotifyPropertyChanged("DisplayedBillGroupComputeMethod");
                }
            }
        }


        /// <summary>
        /// This property has no DataMember attribute, so it is never serialized and is recomputed
        /// on each read.
        /// </summary>
        public string DisplayedBillGroupComputeMethod
        {
            get
            {              
                return S_GetDisplayedBillGroupComputeMethod(this.BillGroupComputeMethod);                                             
            }
        }

        [DataMember]
        public string DefaultCustomerOptions
        {
            get
            {
                return _DefaultCustomerOptions;
            }
            set
            {
                if (_DefaultCustomerOptions != value)
                {
                    _DefaultCustomerOptions = value;
                    NotifyPropertyChanged("DefaultCustomerOptions");
                    NotifyPropertyChanged("DisplayedDefaultCustomerOptions");
                }
            }
        }

        [DataMember]
        public string DefaultCustomerCashInMethod
        {
            get
            {
                return _DefaultCustomerCashInMethod;
            }
            set
            {
                if (_DefaultCustomerCashInMethod != value)
                {
                    _DefaultCustomerCashInMethod = value;
                    NotifyPropertyChanged("DefaultCustomerCashInMethod");
                    NotifyPropertyChanged("DisplayedDefaultCustomerCashInMethod");
                }
            }
        }

        [DataMember]
        public decimal? DefaultEmployerGrantValue
        {
            get
            {
                return _DefaultEmployerGrantValue;
            }
            set
            {
                // The lifted != treats null and 0 as different. Going from null to 0 therefore
                // stores 0 and notifies, and 0 to 0 does nothing.
                if (_DefaultEmployerGrantValue != value)
                {
                    _DefaultEmployerGrantValue = value;
                    NotifyPropertyChanged("DefaultEmployerGrantValue");
                }
            }
        }

        [DataMember]
        public int EmployerGrantMode
        {
            get
            {
                return _EmployerGrantMode;
            }
            set
            {
                if (_EmployerGrantMode != value)
                {
                    _EmployerGrantMode = value;
                    NotifyPropertyChanged("EmployerGrantMode");
                }
            }
        }

        public string DisplayedDefaultCustomerOptions
        {
            get
            {
                // A new manager is built from the current options string on every read, so the
                // text always matches DefaultCustomerOptions and nothing is cached.
                CustomerOptionsManager mngr = new CustomerOptionsManager(this.DefaultCustomerOptions);

                return mngr.GetDiplayedOptions();
            }
        }

        public string DisplayedDefaultCustomerCashInMethod
        {
            get
            {
                // Delegates to Customer, so this setting is shown with the same wording as the
                // cash-in method on a customer.
                return Customer.S_GetDiplayedCashInMethod(this.DefaultCustomerCashInMethod);
            }
        }

        // Solde minimal autorisé. En tant que réduction le solde peut être négatif.
        // Ce minimal est compté avec des valeurs négatives mais l'affichage est prévu comme une
        // valeur positive (Ex. -10 > affiche 10)
        // Nul si pas de contrôle de solde minimal
        [DataMember]
        public decimal? AccountBalanceMinLimit
        {
            get
            {
                return _AccountBalanceMinLimit;
            }
            set
            {
                // Example: with -10 stored, assigning -10 raises nothing, assigning -20 stores it
                // and notifies, and assigning null turns the check off.
                if (_AccountBalanceMinLimit != value)
                {
                    _AccountBalanceMinLimit = value;
                    NotifyPropertyChanged("AccountBalanceMinLimit");
                }
            }
        }

        // Reste à encaisser maximal par défaut pour les nouveaux comptes clients
        // dans le cadre des ventes à durée (forfaits, abonnements, etc.).
        // Nul si pas de contrôle de reste à encaisser maximal
        [DataMember]
        public decimal? DefaultAuthorizedOutstanding
        {
            get
            {
                return _DefaultAuthorizedOutstanding;
            }
            set
            {
                if (_DefaultAuthorizedOutstanding != value)
                {
                    _DefaultAuthorizedOutstanding = value;
                    NotifyPropertyChanged("DefaultAuthorizedOutstanding");
                }
            }
        }

        public override string ToString()
        {
            // Returns the full JSON of the settings, so any string use of the object, such as
            // logging, shows every serialized field.
            return Serialize(this);
        }
    }
}
