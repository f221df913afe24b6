/*
 * Keeps a short history of inventory dates, holding at most two entries with the most recently
 * added one first, and serializes it as JSON. AddInventoryDate and RemoveInventoryDate both copy
 * the array into a list, change the list, then assign a new array, so each effective change
 * replaces the array and triggers a property notification. A null array is treated as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class InventoryData : BaseObject
    {
        private DateTime[] _InventoryDates;

        public static InventoryData Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<InventoryData>(dataInJson, true);
            else
                return new InventoryData();
        }
        public static string Serialize(InventoryData data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        public InventoryData()
        {
            InventoryDates = new DateTime[0];
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        public void RemoveInventoryDate(DateTime date)
        {
            List<DateTime> dates = null;
            if (InventoryDates != null)
            {
                dates = new List<DateTime>(InventoryDates);
            }
            else
            {
                dates = new List<DateTime>();
            }
            // Matching uses DateTime equality, so the time of day must match as well; when the
            // date is absent nothing is assigned and a null array stays null.
            if (dates.Contains(date))
            {
                dates.Remove(date);
                // The cap also trims arrays longer than two that arrived from JSON, e.g. [C, B, A]
                // minus B leaves [C, A].
                if (dates.Count > 2)
                {
                    InventoryDates = dates.Take(2).ToArray();
                }
                else
                {
                    InventoryDates = dates.ToArray();
                }
            }
        }

        public void AddInventoryDate(DateTime date)
        {
            List<DateTime> dates = null;
            if (InventoryDates != null)
            {
                dates = new List<DateTime>(InventoryDates);
            }
            else
            {
                dates = new List<DateTime>();
            }
            if (!dates.Contains(date))
            {
                // New dates go to the front and the oldest one falls off: [B, A] plus C becomes
                // [C, B, A], which is trimmed to [C, B].
                dates.Insert(0, date);
                if (dates.Count > 2)
                {
                    InventoryDates = dates.Take(2).ToArray();
                }
                else
                {
                    InventoryDates = dates.ToArray();
                }
            }
        }

        [DataMember]
        public DateTime[] InventoryDates
        {
            get => _InventoryDates;
            set
            {
                if (_InventoryDates != value)
                {
                    _InventoryDates = value;
                    NotifyPropertyChanged(nameof(InventoryDates));
                }
            }
        }
    }
}
