/*
 * Holds the fields of a licence request: the site's addresses, the POS machine identity, the
 * previous key and service id, and contact details. The class implements INotifyPropertyChanged,
 * but only Comments raises PropertyChanged.
 */
using System;
using System.ComponentModel;

namespace Brimera.Objects.Licences
{
    public class LicenceRequestForm : INotifyPropertyChanged
    {
        private string _Comments;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string SiteName { get; set; }
        public string LocalIp { get; set; }
        public string InternetIp { get; set; }
        public string BrimeraCode { get; set; }
        public Guid PosMachineId { get; set; }
        public string PosMachineInfo { get; set; }
        public string PreviousLicenceKey { get; set; }
        public string ServiceId { get; set; }
        public string DeviceName { get; set; }
        public string ContactName { get; set; }
        public string ContactMail { get; set; }
        public string ContactPhone { get; set; }
        /// <summary>
        /// The event fires only when the new text differs from the stored one, so assigning the
        /// same value again does not notify bound views.
        /// </summary>
        public string Comments { get => _Comments; set { if (_Comments != value) { _Comments = value; NotifyPropertyChanged(nameof(Comments)); } } }
    }
}
