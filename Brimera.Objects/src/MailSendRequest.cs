/*
 * Carries the recipients, subject, body and one attachment (as bytes, with its file name) for an
 * e-mail send.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Requête d'envoi d'e-mail de faible volume.
    /// </summary>
    [DataContract]
    public class MailSendRequest : BaseObject
    {
        public MailSendRequest()
        {
        }

        [DataMember]
        public string[] Recipients { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public byte[] AttachmentBytes { get; set; }

        [DataMember]
        public string AttachmentName { get; set; }
    }
}
