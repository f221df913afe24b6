using Brimera.Objects.Config;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
	/// <summary>
	/// This is the common base for every kiosk section. Each subclass must report which section it
	/// configures through KioskSection.
	/// </summary>
	[DataContract]
	public abstract class KioskConfigBase : ConfigBase
	{
		//@ Exported properties
		private bool _IsOverridable = true;

		/// <summary>
		/// Kiosk section for this configuration
		/// </summary>
		public abstract EKioskSection KioskSection { get; }


		/// <summary>
		/// True (default) when the value can be set in the server config file
		/// If value = false, the current settings in config file sums up 
		/// </summary>
		[DataMember]
		public bool IsOverridable
		{
			get => _IsOverridable;
			set
			{ if (_IsOverridable != value) { _IsOverridable = value; NotifyPropertyChanged(nameof(IsOverridable)); } }
		}
	}
}
