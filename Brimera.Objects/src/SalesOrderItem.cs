/*
 * Represents one row of a sales order view as a tagged union: Type says which of the container
 * properties holds the row's object. The Is... properties test Type. GetItemId and GetQty read the
 * id and quantity from the container that matches Type. Status and SendStatus are set separately
 * and are not derived from the contained object.
 */
using System;

namespace Brimera.Objects
{
    public class SalesOrderItem : BaseObject
    {
        #region CTORS
        public SalesOrderItem()
        {
        }
        #endregion




        public bool IsSetDetailElement { get; set; }
        public ESalesOrderItemType Type { get; set; }
        public Guid ProductId { get; set; }

        #region Convinience properties
        public bool IsSalesOrderDetail
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderDetail;
            }
        }
        public bool IsSalesOrderLine
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderLine;
            }
        }
        public bool IsSalesOrderDetailItem
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderDetailItem;
            }
        }
        public bool IsSalesOrderDetailAdjective
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderDetailAdjective;
            }
        }
        public bool IsSalesOrderDetailSpecialOffer
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderDetailSpecialOffer;
            }
        }
        public bool IsSalesOrderDetailLevel
        {
            get
            {
                return this.Type == ESalesOrderItemType.SalesOrderDetailLevel;
            }
        }
        #endregion Convinience properties

        #region Object Containers
        /// <summary>
        /// Only the container matching Type is read by GetItemId and GetQty; nothing here keeps the
        /// other containers empty.
        /// </summary>
        public SalesOrderDetail SalesOrderDetail { get; set; }
        public SalesOrderLine SalesOrderLine { get; set; }

        public SalesOrderDetailItem SalesOrderDetailItem { get; set; }
        public SalesOrderDetailSpecialOffer SalesOrderDetailSpecialOffer { get; set; }
        public SalesOrderDetailAdjective SalesOrderDetailAdjective { get; set; }
        public SalesOrderDetailLevel SalesOrderDetailLevel { get; set; }
        #endregion Object Containers

        #region Convinience Properties

        public ESalesStatus? Status { get; set; }
        public ESendStatus? SendStatus { get; set; }

        #endregion Convinience Properties

        #region Common Functions
        /// <summary>
        /// Checks the types in a fixed order and reads the matching container, which must be set or
        /// a NullReferenceException follows. Special-offer, level and any other rows give null.
        /// </summary>
        public Guid? GetItemId()
        {

            if (this.IsSalesOrderDetail)
            {
                return this.SalesOrderDetail.SalesOrderDetailId;
            }
            if (this.IsSalesOrderLine)
            {
                return this.SalesOrderLine.SalesOrderDetailId;
            }

            if (this.IsSalesOrderDetailAdjective)
            {
                return this.SalesOrderDetailAdjective.SalesOrderDetailAdjectiveId;
            }

            if (this.IsSalesOrderDetailItem)
            {
                return this.SalesOrderDetailItem.SalesOrderDetailId;
            }

            if (this.IsSalesOrderDetailSpecialOffer)
            {
                return null;
            }

            return null;
        }
        /// <summary>
        /// Adjective rows return their int Qty widened to double, and special-offer, level and any
        /// other rows count as 1. As with GetItemId, the container matching Type must be set.
        /// </summary>
        public double GetQty()
        {

            if (this.IsSalesOrderDetail)
            {
                return this.SalesOrderDetail.Qty;
            }
            if (this.IsSalesOrderLine)
            {
                return this.SalesOrderLine.Qty;
            }

            if (this.IsSalesOrderDetailAdjective)
            {
                return this.SalesOrderDetailAdjective.Qty;
            }

            if (this.IsSalesOrderDetailItem)
            {
                return this.SalesOrderDetailItem.Qty;
            }

            if (this.IsSalesOrderDetailSpecialOffer)
            {
                return 1;
            }

            return 1;
        }
        #endregion Common Functions
    }
}
