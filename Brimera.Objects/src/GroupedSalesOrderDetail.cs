/*
 * Holds one grouped line, the ids of the detail lines merged into it, the combined quantity and a
 * separator flag.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
    public sealed class GroupedSalesOrderDetail
    {
        public string Id;

        public GroupedSalesOrderDetail(Guid? firstSalesOrderDetailId)
        {
            SalesOrderDetailIds = new List<Guid>();
            // A null id leaves the list empty instead of adding an entry.
            if (firstSalesOrderDetailId != null) SalesOrderDetailIds.Add(firstSalesOrderDetailId.Value);
        }

        public SalesOrderDetail SalesOrderDetail { get; set; }
        public List<Guid> SalesOrderDetailIds { get; set; }
        public double Qty { get; set; }
        public bool HasSeparator { get; set; }
    }
}
