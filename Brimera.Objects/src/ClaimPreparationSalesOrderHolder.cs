/*
 * Groups several claimed orders in an observable collection and exposes root values taken lazily
 * from the first order in it. Each root value is cached once it is found non-null. After that it
 * no longer follows changes to the collection or to that order. A null result, because the
 * collection is empty or the first order's value is null, is not cached, so it is looked up again
 * on the next read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brimera.Objects
{
	public class ClaimPreparationSalesOrderHolder : BaseObject
	{
        private DateTime? _RootClaimDate;
        public DateTime? RootClaimDate
        {
            get
            {
                if(_RootClaimDate == null)
                {
                    // Only the first order counts; the collection's order decides which claim date
                    // is the root.
                    var it = ClaimPreparationSalesOrders.FirstOrDefault();
                    if(it != null)
                    {
                        _RootClaimDate = it.ClaimDate;
                    }
                }
                return _RootClaimDate;
            }
        }

        private DateTime? _RootDisplayClaimDate;
        public DateTime? RootDisplayClaimDate
        {
            get
            {
                if (_RootDisplayClaimDate == null)
                {
                    var it = ClaimPreparationSalesOrders.FirstOrDefault();
                    if (it != null)
                    {
                        // Uses the order's DisplayClaimDate, so a planification date on the first
                        // order's sales order takes precedence over its claim date.
                        _RootDisplayClaimDate = it.DisplayClaimDate;
                    }
                }
                return _RootDisplayClaimDate;
            }
        }

        private SalesOrder _RootSalesOrder;
        public SalesOrder RootSalesOrder
        {
            get
            {
                if (_RootSalesOrder == null)
                {
                    var it = ClaimPreparationSalesOrders.FirstOrDefault();
                    if (it != null)
                    {
                        _RootSalesOrder = it.SalesOrder;
                    }
                }
                return _RootSalesOrder;
            }
        }

        private ObservableCollection<ClaimPreparationSalesOrder> _ClaimPreparationSalesOrders = new ObservableCollection<ClaimPreparationSalesOrder>();
        public ObservableCollection<ClaimPreparationSalesOrder> ClaimPreparationSalesOrders
        {
            // Read-only reference, but the collection itself is mutable; adding orders does not
            // refresh root values already cached.
            get => _ClaimPreparationSalesOrders;
        }
	}
}
