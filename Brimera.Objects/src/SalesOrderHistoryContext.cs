/*
 * Holds a labelled journal context with default filters for customer login, closing machine and
 * document type. Each property notifies listeners only when its value actually changes.
 * IsCustomerContext has no field of its own and is derived from the customer login.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Contexte d'affichage du journal (login et modes par défaut)
    /// </summary>
    [DataContract]
    public class SalesOrderHistoryContext:BaseObject
    {

        private string _ContextLabel;

        private string _DefaultCustomerLogin;

        private string _DefaultClosedMachineName;

        private string _DefaultDocumentType;

        public SalesOrderHistoryContext(string contextLabel)
        {
            // Sets the field directly, so construction raises no ContextLabel notification.
            _ContextLabel = contextLabel;
        }

        [DataMember]
        public string ContextLabel
        {
            get
            {
                return _ContextLabel;
            }
            set
            {
                if (_ContextLabel != value)
                {
                    _ContextLabel = value;
                    NotifyPropertyChanged(nameof(ContextLabel));
                }
            }
        }

        [DataMember]
        public string DefaultCustomerLogin
        {
            get
            {
                return _DefaultCustomerLogin;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing.
                if (_DefaultCustomerLogin != value)
                {
                    _DefaultCustomerLogin = value;
                    NotifyPropertyChanged(nameof(DefaultCustomerLogin));
                    // IsCustomerContext has no setter, so its notification has to come from here,
                    // or bound views keep the old value.
                    NotifyPropertyChanged(nameof(IsCustomerContext));
                }
            }
        }

        [DataMember]
        public string DefaultClosedMachineName
        {
            get
            {
                return _DefaultClosedMachineName;
            }
            set
            {
                if (_DefaultClosedMachineName != value)
                {
                    _DefaultClosedMachineName = value;
                    NotifyPropertyChanged(nameof(DefaultClosedMachineName));
                }
            }
        }

        [DataMember]
        public string DefaultDocumentType
        {
            get
            {
                return _DefaultDocumentType;
            }
            set
            {
                if (_DefaultDocumentType != value)
                {
                    _DefaultDocumentType = value;
                    NotifyPropertyChanged(nameof(DefaultDocumentType));
                }
            }
        }

        public bool IsCustomerContext
        {
            get
            {
                // Any non-empty login counts, whitespace included; null or "" means there is no
                // customer context.
                return !string.IsNullOrEmpty(DefaultCustomerLogin);
            }
        }
    }
}
