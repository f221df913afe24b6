/*
 * Groups sales orders under a date and exposes a filtered view chosen by DisplayOrderMode. Setting
 * a different mode recomputes the view at once. Otherwise the view is computed on first read and
 * then kept, so later edits to SalesOrders reach a copied view only when the mode changes. Both
 * the mode and the view raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderGroupByDate:BaseObject
    {

        private EDisplayOrderMode _DisplayOrderMode;

        private List<SalesOrder>? _FilteredSalesOrders;


        public SalesOrderGroupByDate ()
        {
            SalesOrders = new List<SalesOrder>();
        }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public List<SalesOrder> SalesOrders { get; set; }

        [DataMember]
        public EDisplayOrderMode DisplayOrderMode
        {
            get
            {
                return _DisplayOrderMode;
            }

            set
            {
                if (_DisplayOrderMode != value)
                {
                    _DisplayOrderMode = value;
                    NotifyPropertyChanged(nameof(DisplayOrderMode));
                    RefreshFiltered();
                }
            }
        }

        /// <summary>
        /// Recalcule le filtre direct sur la liste.
        /// </summary>
        private void RefreshFiltered()
        {
            // Reached only if SalesOrders was set to null, since the constructor starts it as an
            // empty list. In that case the view keeps its previous value.
            if (SalesOrders == null)
            {
                return;
            }

            const int shipped = 1; // ShippingStatus "emporté"

            // Any mode other than All, Shipped and Paid falls through to the final filter, which
            // keeps orders whose ECashInStatus value is below Paid.
            if (_DisplayOrderMode == EDisplayOrderMode.All)
            {
                // All shares the same list instance instead of copying it, so edits to SalesOrders
                // show up in the view.
                FilteredSalesOrders = SalesOrders;
                return;
            }

            if (_DisplayOrderMode == EDisplayOrderMode.Shipped)
            {
                FilteredSalesOrders = SalesOrders.Where(it => it.ShippingStatus == shipped).ToList();
                return;
            }

            if (_DisplayOrderMode == EDisplayOrderMode.Paid)
            {
                // "payé" = payé & pas emporté
                FilteredSalesOrders = SalesOrders.Where(it => it.CashInStatus == ECashInStatus.Paid && it.ShippingStatus != shipped).ToList();
                return;
            }

            // sinon : tout ce qui n'est pas payé
            FilteredSalesOrders = SalesOrders.Where(it => it.CashInStatus < ECashInStatus.Paid).ToList();
        }

        [DataMember]
        public List<SalesOrder> FilteredSalesOrders
        {
            get
            {
                if (_FilteredSalesOrders == null)
                {
                    RefreshFiltered();
                }

                return _FilteredSalesOrders;
            }
            private set
            {
                if (_FilteredSalesOrders != value)
                {
                    _FilteredSalesOrders = value;
                    NotifyPropertyChanged(nameof(FilteredSalesOrders));
                }
            }
        }

        public override string ToString()
        {
            // Shows only the time part of Date in 24-hour form, for example 14:05.
            return Date.ToString("HH:mm");
        }
        
        
    }
}
