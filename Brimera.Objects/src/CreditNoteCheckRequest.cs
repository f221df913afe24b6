/*
 * Serializable request for a credit note check, carrying a bar code and a business entity code.
 * The empty constructor sets nothing.
 */
using System.Runtime.Serialization;
using System.Resources;
using System.Linq.Expressions;

namespace Brimera.Objects
{
    [DataContract]
    public class CreditNoteCheckRequest : BaseObject
    {
        public CreditNoteCheckRequest()
        {

        }

        [DataMember]
        public string BarCode { get; set; }
        [DataMember]
        public string BusinessEntityBrimeraCode { get; set; }
    }
}
