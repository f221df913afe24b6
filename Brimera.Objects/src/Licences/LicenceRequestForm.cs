/*
 * Holds the details gathered for a licence request: site, network addresses, machine identity,
 * previous key, service id and contact data. Only Comments raises PropertyChanged, and only when
 * its value actually changes; every other property is a plain auto-property that notifies no one.
 */
using System;
using System.ComponentModel;

namespace Brimera.Objects.Licences
{
	public class LicenceRequestForm : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler? PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public string? SiteName {  get; set; }
		public string? LocalIp { get; set; }
		public string? InternetIp { get; set; }

		public string? BrimeraCode { get; set; }
		public Guid PosMachineId { get; set; }

		public string? PosMachineInfo { get; set; }
		public string? PreviousLicenceKey { get; set; }

		public string? ServiceId { get; set; }

		public string? DeviceName { get; set; }

		public string? ContactName { get; set; }

		public string? ContactMail { get; set; }

		public string? ContactPhone { get; set; }

		private string? _Comments;
		public string? Comments
		{
			get
			{
				return _Comments;
			}

			set
			{
				// String inequality compares values ordinally, so setting the same text again
				// raises no event.
				if (_Comments != value)
				{
					_Comments = value;
					NotifyPropertyChanged(nameof(Comments));
				}
			}
		}
	}
}
