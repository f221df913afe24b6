/*
 * Returns a set of InventoryLine items as an array with a ResultCode and ResultMessage, without
 * the form header they belong to.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryLineGetResult : BaseObject
    {
        #region Constructors
        public InventoryLineGetResult()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public InventoryLine[] InventoryLines { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
        #endregion
    }
}
