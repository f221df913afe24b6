using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "AfterCashInBehaviour")]
    public enum EAfterCashInBehaviour
    {
        /// <summary>
        /// Member names are serialised, so renaming one breaks stored settings.
        /// </summary>
        [EnumMember]
        Nothing,
        [EnumMember]
        Close,
        [EnumMember]
        New,
        [EnumMember]
        Disconnect,
        // The name the till gives to staying in sales mode: a new order of the same type opens.
        SalesMode = New,
    }
}
