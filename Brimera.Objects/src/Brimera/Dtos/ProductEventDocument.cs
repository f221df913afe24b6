/*
 * Bundles an array of Product records with an event type code, the login and machine name that
 * produced it, and an optional date. EventType is a bare int with no enum here. DocumentDate is a
 * DateTimeOffset, so the offset travels with the time.
 */
using Brimera.Objects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductEventDocument
    {
        public ProductEventDocument()
        {
        }

        [DataMember]
        public int EventType
        {
            get;
            set;
        }

        [DataMember]
        public Product[] Products
        {
            get;
            set;
        }

        [DataMember]
        public string UserLogin
        {
            get;
            set;
        }

        [DataMember]
        public string MachineName
        {
            get;
            set;
        }

        [DataMember]
        public Nullable<DateTimeOffset> DocumentDate
        {
            get;
            set;
        }
    }
}
