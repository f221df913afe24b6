/*
 * Holds the filter settings for customer item lists. The four flags are nullable, so each has a
 * third state, null, besides true and false. DisplayStatus and DisplayAdvertisingOption hold text
 * values, and the constructor starts DisplayStatus at "Actif". Every setter calls
 * NotifyPropertyChanged only when the new value differs from the stored one.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerItemFilters : BaseObject
    {
        private bool? _NonNullBalanceTotalDue;
        public bool? NonNullBalanceTotalDue
        {
            get
            {
                return _NonNullBalanceTotalDue;
            }
            set
            {
                // Nullable comparison treats null and false as different, so moving from null to
                // false notifies. Assigning the same value again does not.
                if (this._NonNullBalanceTotalDue != value)
                {
                    this._NonNullBalanceTotalDue = value;
                    this.NotifyPropertyChanged("NonNullBalanceTotalDue");
                }
            }
        }
        private bool? _NonNullSessionTotalDue;
        public bool? NonNullSessionTotalDue
        {
            get
            {
                return _NonNullSessionTotalDue;
            }
            set
            {
                if (this._NonNullSessionTotalDue != value)
                {
                    this._NonNullSessionTotalDue = value;
                    this.NotifyPropertyChanged("NonNullSessionTotalDue");
                }
            }
        }
        private bool? _IsSociety;
        public bool? IsSociety
        {
            get
            {
                return _IsSociety;
            }
            set
            {
                if (this._IsSociety != value)
                {
                    this._IsSociety = value;
                    this.NotifyPropertyChanged("IsSociety");
                }
            }
        }
        private bool? _IsActive;
        public bool? IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (this._IsActive != value)
                {
                    this._IsActive = value;
                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }
        /// <summary>
        /// Starts at "Actif" from the constructor. The other filters start at null.
        /// </summary>
        private string _DisplayStatus;
        public string DisplayStatus
        {
            get { return _DisplayStatus; }
            set
            {
                if (this._DisplayStatus != value)
                {
                    this._DisplayStatus = value;
                    this.NotifyPropertyChanged("DisplayStatus");
                }
            }
        }
        private string _DisplayAdvertisingOption;
        public string DisplayAdvertisingOption
        {
            get { return _DisplayAdvertisingOption; }
            set
            {
                if (this._DisplayAdvertisingOption != value)
                {
                    this._DisplayAdvertisingOption = value;
                    this.NotifyPropertyChanged("DisplayAdvertisingOption");
                }
            }
        }
        /// <summary>
        /// Assigns the backing field directly, so setting this initial value raises no
        /// notification.
        /// </summary>
        public CustomerItemFilters()
        {
            // A later assignment of "Actif" through the property is equal to this value, so it
            // will not notify either.
            _DisplayStatus = "Actif";
        }
    }
}
