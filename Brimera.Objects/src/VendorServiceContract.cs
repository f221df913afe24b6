/*
 * Holds a vendor's support-contract details as an object that converts to and from JSON and raises
 * change notifications. Static Deserialize and Serialize both go through ObjectHelper and pass the
 * same true flag in each direction. A new instance starts with four filled text defaults and two
 * null fields. Each property setter stores the value and raises a notification named after that
 * property, but only when the new value differs from the stored one.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract]
    public class VendorServiceContract : BaseObject
    {
        /// <summary>
        /// Null or empty input yields a contract carrying the constructor defaults rather than
        /// null.
        /// </summary>
        public static VendorServiceContract Deserialize(string parameterInJson)
        {
            // A whitespace-only string is not empty, so it goes to the deserializer instead of
            // falling back to the defaults.
            if (!string.IsNullOrEmpty(parameterInJson))
                return ObjectHelper.DeserializeObject<VendorServiceContract>(parameterInJson, true);
            else
                return new VendorServiceContract();
        }

        public static string Serialize(VendorServiceContract parameter)
        {
            // Passes the same second argument as Deserialize; changing it on one side alone would
            // make the two directions disagree.
            return ObjectHelper.SerializeObject(parameter, true);
        }

        //---------------------------------------------------
        //---------------------------------------------------
        public VendorServiceContract()
        {
            // Defaults shown when no contract was stored; deserialization replaces only the
            // members present in the JSON.
            _ContractName = "INTERNET";
            _VendorName = "BRIMERA SYSTEM";
            // The text holds a newline, so any display that keeps line breaks shows it on two
            // lines.
            _ServiceContract = "Support en ligne\n7/24";
            _VendorContacts = "contact@vendor.example";
        }

        private string _ContractName;
        /// <summary>
        /// The attribute sits on the property rather than the private field, so the member is
        /// serialized under the name ContractName.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ContractName
        {
            get { return _ContractName; }
            set
            {
                // Strings compare by value here, so assigning an equal string stays silent, while
                // a change from null to empty still counts as a change and notifies.
                if (_ContractName != value)
                {
                    _ContractName = value;
                    NotifyPropertyChanged("ContractName");
                }
            }
        }
        private string _VendorName;
        [System.Runtime.Serialization.DataMember]
        public string VendorName
        {
            get { return _VendorName; }
            set
            {
                if (_VendorName != value)
                {
                    _VendorName = value;
                    NotifyPropertyChanged("VendorName");
                }
            }
        }
        private string _ServiceContract;
        [System.Runtime.Serialization.DataMember]
        public string ServiceContract
        {
            get { return _ServiceContract; }
            set
            {
                if (_ServiceContract != value)
                {
                    _ServiceContract = value;
                    NotifyPropertyChanged("ServiceContract");
                }
            }
        }
        private string _VendorContacts;
        [System.Runtime.Serialization.DataMember]
        public string VendorContacts
        {
            get { return _VendorContacts; }
            set
            {
                if (_VendorContacts != value)
                {
                    _VendorContacts = value;
                    NotifyPropertyChanged("VendorContacts");
                }
            }
        }



        /// <summary>
        /// No default is set here, so mails and information stay null until assigned.
        /// </summary>
        private string _VendorMails;
        [System.Runtime.Serialization.DataMember]
        public string VendorMails
        {
            get { return _VendorMails; }
            set
            {
                if (_VendorMails != value)
                {
                    _VendorMails = value;
                    NotifyPropertyChanged("VendorMails");
                }
            }
        }

        private string _VendorInformation;
        [System.Runtime.Serialization.DataMember]
        public string VendorInformation
        {
            get { return _VendorInformation; }
            set
            {
                // This uses the same value check as the other setters: only a string that differs
                // notifies listeners of VendorInformation.
                if (_VendorInformation != value)
                {
                    _VendorInformation = value;
                    NotifyPropertyChanged("VendorInformation");
                }
            }
        }
        
        
    }
}
