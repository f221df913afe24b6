using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// What is asked of the Hub : the e-mail address shown on the request form.
    /// </summary>
    [DataContract]
    public class PlusAccessRequest
    {
        /// <summary>
        /// Email address entered on the access request form.
        /// </summary>
        [DataMember]
        public string Email { get; set; }

        public PlusAccessRequest() { }
    }
}
