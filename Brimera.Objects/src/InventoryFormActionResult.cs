/*
 * Carries one InventoryForm with its lines as an array, plus a ResultCode and ResultMessage; none
 * of these properties raise change notifications.
 */
using System.Runtime.Serialization;


namespace Brimera.Objects
{
    [DataContract]
    public class InventoryFormActionResult : BaseObject
    {
        #region Constructors
        public InventoryFormActionResult()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public InventoryForm InventoryForm { get; set; }
        [DataMember]
        public InventoryLine[] InventoryLines { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
        #endregion
    }
}
