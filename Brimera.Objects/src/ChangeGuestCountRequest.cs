/*
 * Carries a sales order id, its new guest count, and the user and POS machine behind the change,
 * all serialized as data members.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class ChangeGuestCountRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public int GuestCount { get; set; }

        [DataMember]
        public string? UserLogin { get; set; }

        [DataMember]
        public string? PosMachineName { get; set; }
    }
}
