/*
 * Wraps a call's outcome as a success flag plus an error text and a data text. Both texts are
 * plain strings, so any structured payload in DataContent has to be parsed by the reader.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class GrandTotalContent
    {
        [DataMember]
        public bool Success
        {
            get;
            set;
        }

        [DataMember]
        public string ErrorContent
        {
            get;
            set;
        }

        [DataMember]
        public string DataContent
        {
            get;
            set;
        }
    }
}
