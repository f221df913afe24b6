/*
 * Returns a set of InventoryForm headers as an array, without their lines, together with a
 * ResultCode and ResultMessage.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryFormGetResult : BaseObject
    {
        #region Constructors
        public InventoryFormGetResult()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public InventoryForm[] InventoryForms { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
        #endregion
    }
}
