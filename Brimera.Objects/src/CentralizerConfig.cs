/*
 * Holds the connection settings and on/off switches for posting receipt documents and sales events
 * to a central server, and converts them to and from text through ObjectHelper. Each stored
 * property raises a change notification only when the new value differs from the current one. The
 * endpoint addresses are not stored; they are recomputed from Url on every read, so they follow
 * Url immediately.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Settings for posting sales data to the central server; routes are built from Url plus a
    /// controller name.
    /// </summary>
    [DataContract]
    public class CentralizerConfig : BaseObject
    {
        public const string ReceiptDocumentController = "ReceiptDocument";
        public const string SalesEventController = "SalesEvent";
        /// <summary>
        /// Joins the parts with "/" and does no trimming, so Url "server/api/" with "SalesEvent"
        /// gives "server/api//SalesEvent". A null Url counts as empty, which gives "/SalesEvent".
        /// </summary>
        public static string Combine(params string[] paths)
        {
            return string.Join("/", paths);
        }

        /// <summary>
        /// Empty input yields an inactive configuration with every field unset.
        /// </summary>
        public static CentralizerConfig Deserialize(string dataInJson)
        {
            // A null string is handled the same way as an empty one, so ObjectHelper is never
            // called with either.
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new CentralizerConfig();
            }
            return ObjectHelper.DeserializeObject<CentralizerConfig>(dataInJson, true);
        }

        public static string Serialize(CentralizerConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// The backing fields start as false or null, which is what an empty Deserialize input
        /// leaves in place.
        /// </summary>
        private bool _IsActive;
        private string _Url;
        private string _UserName;
        private string _Password;
        private bool _PostReceiptDocument;
        private bool _PostSalesEvent;

        public CentralizerConfig()
        {
        }

        /// <summary>
        /// Only members marked DataMember are written, because the class is a DataContract; the
        /// computed URL properties are left out of the stored form.
        /// </summary>
        [DataMember]
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                // String comparison here is by value, so assigning an equal string raises no
                // notification.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        [DataMember]
        public string Url
        {
            get => _Url;
            set
            {
                if (_Url != value)
                {
                    _Url = value;
                    NotifyPropertyChanged(nameof(Url));
                }
            }
        }

        [DataMember]
        public string UserName
        {
            get => _UserName;
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                    NotifyPropertyChanged(nameof(UserName));
                }
            }
        }

        /// <summary>
        /// Kept protected in storage by the secret converter.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Password
        {
            get => _Password;
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    NotifyPropertyChanged(nameof(Password));
                }
            }
        }

        /// <summary>
        /// Derived and not stored; it follows Url, but no change notification is raised for it when
        /// Url changes.
        /// </summary>
        public string ReceiptDocumentUrl => Combine(Url, ReceiptDocumentController);
        /// <summary>
        /// For Url "server/api" this gives "server/api/ReceiptDocument/Many".
        /// </summary>
        public string ReceiptDocumentManyUrl => Combine(Url, ReceiptDocumentController, "Many");
        [DataMember]
        public bool PostReceiptDocument
        {
            get => _PostReceiptDocument;
            set
            {
                if (_PostReceiptDocument != value)
                {
                    _PostReceiptDocument = value;
                    NotifyPropertyChanged(nameof(PostReceiptDocument));
                }
            }
        }

        /// <summary>
        /// Like the receipt URLs, this is computed on read and raises no notification of its own.
        /// </summary>
        public string SalesEventUrl => Combine(Url, SalesEventController);
        [DataMember]
        public bool PostSalesEvent
        {
            get => _PostSalesEvent;
            set
            {
                if (_PostSalesEvent != value)
                {
                    _PostSalesEvent = value;
                    NotifyPropertyChanged(nameof(PostSalesEvent));
                }
            }
        }

        public override string ToString()
        {
            // Returns the same text as Serialize, with the Password member written through
            // SecretStringConverter.
            return Serialize(this);
        }
    }
}
