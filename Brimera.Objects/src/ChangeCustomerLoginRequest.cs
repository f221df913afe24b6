using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    //  Requete de renommage du compte client : CustomerId identifie le compte, NewLogin
    //  porte le nouveau login. [DataContract] : voyage en JSON.
    [DataContract]
    public class ChangeCustomerLoginRequest
    {
        /// <summary>
        /// CustomerId picks the account; NewLogin is sent as given.
        /// </summary>
        [DataMember]
        public System.Guid CustomerId { get; set; }

        [DataMember]
        public string NewLogin { get; set; }
    }
}
