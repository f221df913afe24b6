/*
 * Holds an executable path and its argument string, serialized through ObjectHelper, and raises
 * property-change notifications when either value changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class RemoteHelperExecutable : BaseObject
    {
        private string _ExecutablePath;
        private string _ExecutableArg;

        /// <summary>
        /// Empty or null input gives a new instance with empty strings. Otherwise the helper's
        /// result is returned as is, with the flag true, whereas ReloadConfigContent passes false.
        /// </summary>
        public static RemoteHelperExecutable Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<RemoteHelperExecutable>(dataInJson, true);
            }
            else
            {
                return new RemoteHelperExecutable();
            }
        }

        public static string Serialize(RemoteHelperExecutable config)
        {
            return ObjectHelper.SerializeObject(config, true);
        }

        /// <summary>
        /// Starting from empty strings rather than null keeps both properties non-null on new
        /// instances.
        /// </summary>
        public RemoteHelperExecutable()
        {
            _ExecutablePath = string.Empty;
            _ExecutableArg = string.Empty;
        }
        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public string ExecutablePath
        {
            get { return _ExecutablePath; }
            // Notification fires only when the value actually changes, by ordinal string
            // comparison, so assigning the same path twice raises at most one event.
            set
            {
                if (_ExecutablePath != value)
                {
                    _ExecutablePath = value;
                    NotifyPropertyChanged(nameof(ExecutablePath));
                }
            }
        }

        [DataMember]
        public string ExecutableArg
        {
            get { return _ExecutableArg; }
            set
            {
                if (_ExecutableArg != value)
                {
                    _ExecutableArg = value;
                    NotifyPropertyChanged(nameof(ExecutableArg));
                }
            }
        }
    }
}
