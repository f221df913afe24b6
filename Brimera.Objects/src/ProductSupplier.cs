/*
 * Ties one product to one supplier through their two ids, as a serializable record with no
 * behaviour of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSupplier : BaseObject
    {
        public ProductSupplier()
        {

        }

        #region Properties

        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid SupplierId { get; set; }

        #endregion

    }
}
