/*
 * Serializable supplier record: an identifier, a name and contact name, email, accounting code,
 * phone, mobile and two fax numbers, display colors and a description. All twelve properties are
 * data members, and the strings start null.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class Supplier
    {
        [DataMember]
        public Guid SupplierId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ContactName { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string AccountingCode { get; set; }
        [DataMember]
        public string Phone { get; set; }
        [DataMember]
        public string Mobile { get; set; }
        [DataMember]
        public string Fax1 { get; set; }
        [DataMember]
        public string Fax2 { get; set; }
        [DataMember]
        public string BackColor { get; set; }
        [DataMember]
        public string ForeColor { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
