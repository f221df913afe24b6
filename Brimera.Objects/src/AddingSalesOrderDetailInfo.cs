/*
 * Collects what is chosen while a line is being added to a sales order: product, configuration,
 * quantity, price data, a parent detail id, a guest name, up to three adjective slots and an error
 * state. Product, ProductConfigurationId, Qty and the three adjective slots raise a change
 * notification through BaseObject only when the new value differs. The other properties are plain
 * auto-properties that notify nothing. ReOrderAdjectives moves the filled adjective slots to the
 * front and orders them by category group and adjective index. It relies on the adjective getters
 * never returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public sealed class AddingSalesOrderDetailInfo : BaseObject
    {
        private Product _Product;
        public Product Product
        {
            get
            {
                return _Product;
            }
            set
            {
                // The != check means assigning the value already held raises no PropertyChanged;
                // the same pattern guards every notifying setter in this class.
                if (_Product != value)
                {
                    _Product = value;
                    this.NotifyPropertyChanged("Product");
                }
            }
        }

        private Guid? _ProductConfigurationId;
        public Guid? ProductConfigurationId
        {
            get
            {
                return _ProductConfigurationId;
            }
            set
            {
                if (_ProductConfigurationId != value)
                {
                    _ProductConfigurationId = value;
                    this.NotifyPropertyChanged("ProductConfigurationId");
                }
            }
        }           
            
        private double _Qty;
        public double Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    this.NotifyPropertyChanged("Qty");
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, this and the following auto-properties raise no change
        /// notification when set, so a bound view will not see their changes.
        /// </summary>
        public int PriceType
        { get; set; }

        public decimal UnitPrice
        { get; set; }

        public bool IsManualWeight
        { get; set; }

        public bool IsQtyFromScale
        { get; set; }

        private SelectableAdjective _Adjective1;
        public SelectableAdjective Adjective1
        {
            get
            {
                // Lazy creation means the getter never returns null: an empty slot is a
                // SelectableAdjective whose Adjective is null. Setting a slot to null only makes
                // the next read build a fresh empty one.
                if (_Adjective1 == null)
                {
                    _Adjective1 = new SelectableAdjective();
                }
                return _Adjective1;
            }
            set
            {
                if (_Adjective1 != value)
                {
                    _Adjective1 = value;
                    this.NotifyPropertyChanged("Adjective1");
                }
            }
        }

        private SelectableAdjective _Adjective2;
        public SelectableAdjective Adjective2
        {
            get
            {
                if (_Adjective2 == null)
                {
                    _Adjective2 = new SelectableAdjective();
                }
                return _Adjective2;
            }
            set
            {
                if (_Adjective2 != value)
                {
                    _Adjective2 = value;
                    this.NotifyPropertyChanged("Adjective2");
                }
            }
        }

        private SelectableAdjective _Adjective3;
        public SelectableAdjective Adjective3
        {
            get
            {
                if (_Adjective3 == null)
                {
                    _Adjective3 = new SelectableAdjective();
                }
                return _Adjective3;
            }
            set
            {
                if (_Adjective3 != value)
                {
                    _Adjective3 = value;
                    this.NotifyPropertyChanged("Adjective3");
                }
            }
        }

        public Guid? ParentSalesOrderDetailId { get; set; }

        public bool IsAdjectiveSelected { get; set; }

        public string GuestName { get; set; }

        /// <summary>
        /// A slot counts as filled when its Adjective is not null, and the slots are read in the
        /// order 1, 2, 3; the filled ones are then written back into Adjective1 to Adjective3 in
        /// sorted order.
        /// </summary>
        public void ReOrderAdjectives()
        {
            var adjectives = new List<SelectableAdjective>();
            if (this.Adjective1.Adjective != null)
            {
                adjectives.Add(this.Adjective1);
            }
            if (this.Adjective2.Adjective != null)
            {
                adjectives.Add(this.Adjective2);
            }
            if (this.Adjective3.Adjective != null)
            {
                adjectives.Add(this.Adjective3);
            }

            // No filled slot: nothing is changed and no notification is raised.
            if (adjectives.Count == 0)
            {
                return;
            }

            // A single filled slot moves to Adjective1, and the cleared slots read back as new
            // empty adjectives; for example, a lone Adjective3 ends up in Adjective1.
            if (adjectives.Count == 1)
            {
                this.Adjective1 = adjectives[0];
                this.Adjective2 = null;
                this.Adjective3 = null;
                return;
            }

            //regroup the adjectives per category
            int gIndex = 0;
            // cat holds only the first adjective's category and is never updated, so gIndex rises
            // once for every later adjective whose category differs from that first one.
            // Categories A, B, A give indices 0, 1, 1; A, B, C give 0, 1, 2.
            string cat = null;
            foreach (var adj in adjectives)
            {
                if (cat == null)
                {
                    cat = adj.Adjective.Category;
                }
                if (cat != adj.Adjective.Category)
                {
                    gIndex = gIndex + 1;
                }
                adj.CategoryIndex = gIndex;
            }
            // OrderBy is stable, so ties keep their slot order. For example, categories A, B, A
            // with adjective indices 5, 1, 2 get CategoryIndex 0, 1, 1 and sort to A5, B1, A2.
            var sortedAdjectives = adjectives.OrderBy(it => it.CategoryIndex).ThenBy(it => it.Adjective.Index).ToArray();
            // Every slot is first set to null, raising a notification, and then refilled. Only two
            // or three adjectives reach this point, so with two, Adjective3 stays null and reads
            // back as an empty one.
            Adjective1 = null;
            Adjective2 = null;
            Adjective3 = null;
            if (sortedAdjectives.Length >= 1)
            {
                Adjective1 = sortedAdjectives[0];
            }
            if (sortedAdjectives.Length >= 2)
            {
                Adjective2 = sortedAdjectives[1];
            }
            if (sortedAdjectives.Length >= 3)
            {
                Adjective3 = sortedAdjectives[2];
            }
        }

        /// <summary>
        /// Plain failure flags for this pending line; nothing in this class sets or reads them.
        /// </summary>
        public bool IsInError { get; set; }
        public string ErrorMessage { get; set; }
    }
}
