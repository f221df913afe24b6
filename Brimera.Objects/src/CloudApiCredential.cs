/*
 * Holds a cloud API login, a password and a list of selected POS ids, each behind a
 * change-notifying setter. It converts itself to and from JSON through ObjectHelper.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class CloudApiCredential : BaseObject
    {
        #region Members
        /// <summary>
        /// Fields start as empty strings and an empty list, so a fresh instance has no null members
        /// until Reset runs.
        /// </summary>
        private string _Login = string.Empty;
        private string _Password = string.Empty;
        private List<string> _SelectedPosIds = new List<string>();
        #endregion

        #region Properties
        [DataMember]
        public string Login { get => _Login; set { if (_Login != value) { _Login = value; NotifyPropertyChanged(nameof(Login)); } } }
        [DataMember]
        public string Password { get => _Password; set { if (_Password != value) { _Password = value; NotifyPropertyChanged(nameof(Password)); } } }
        #endregion

        #region Methods
        public static CloudApiCredential Deserialize(string dataInJson)
        {
            // Null or empty JSON yields a new default instance rather than null.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<CloudApiCredential>(dataInJson, true);
            }

            return new CloudApiCredential();
        }

        public static string Serialize(CloudApiCredential data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public override string ToString()
        {
            // ToString yields the same JSON as Serialize, so it contains every data member, the
            // password included.
            return Serialize(this);
        }

        public void Reset()
        {
            // Reset sets both strings to null, not back to empty, and leaves SelectedPosIds
            // untouched.
            Login = null;
            Password = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter compares list references, so adding or removing items in the existing list
        /// raises no notification.
        /// </summary>
        [DataMember]
        public List<string> SelectedPosIds { get => _SelectedPosIds; set { if (_SelectedPosIds != value) { _SelectedPosIds = value; NotifyPropertyChanged(nameof(SelectedPosIds)); } } }
        #endregion
    }
}
