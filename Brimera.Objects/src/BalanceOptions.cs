/*
 * Holds the scale settings kept in the operational slot of the configuration state: protocol and
 * balance type selectors, a command list stored as comma-separated text, a weight start index and
 * length, a software tare switch, and nested PC-scale options. It round-trips through JSON with
 * Deserialize, Serialize and ToString, which BalanceSystemConfigurationStateManager uses for
 * OpeConfig.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class BalanceOptions : BaseObject
	{
		private int _Protocol;
		private int _BalanceType;
		private string _CommandsInBytes;
		private int _WeightStartIndex;
		private int _WeightLength;
		private bool _UseSoftwareTare;

		/// <summary>
		/// Null or empty JSON returns a new instance with the constructor defaults rather than
		/// null.
		/// </summary>
		public static BalanceOptions Deserialize(string optionsInJson)
		{
			if (string.IsNullOrEmpty(optionsInJson))
			{
				return new BalanceOptions();
			}
			return ObjectHelper.DeserializeObject<BalanceOptions>(optionsInJson, true);
		}

		public static string Serialize(BalanceOptions options)
		{
			return ObjectHelper.SerializeObject(options, true);
		}

		/// <summary>
		/// An auto-property with an inline initializer, so it is never null on a new instance;
		/// unlike the other properties, replacing it raises no change notification.
		/// </summary>
		[DataMember]
		public BalancePCOptions BalancePCOptions { get; set; } = new BalancePCOptions();

		/// <summary>
		/// Sets defaults for the command text, weight start index and weight length; Protocol and
		/// BalanceType stay at zero.
		/// </summary>
		public BalanceOptions()
		{
			_CommandsInBytes = "65,13,10";
			_WeightStartIndex = 2;
			_WeightLength = 8;
		}

		public override string ToString()
		{
			return Serialize(this);
		}

		[DataMember]
		public int Protocol
		{
			get
			{
				return _Protocol;
			}
			set
			{
				if (_Protocol != value)
				{
					_Protocol = value;
					NotifyPropertyChanged("Protocol");
				}
			}
		}

		[DataMember]
		public int BalanceType
		{
			get
			{
				return _BalanceType;
			}
			set
			{
				if (_BalanceType != value)
				{
					_BalanceType = value;
					NotifyPropertyChanged("BalanceType");
				}
			}
		}

		[DataMember]
		public string CommandsInBytes
		{
			get
			{
				return _CommandsInBytes;
			}
			set
			{
				if (_CommandsInBytes != value)
				{
					_CommandsInBytes = value;
					NotifyPropertyChanged("CommandsInBytes");
				}
			}
		}

		[DataMember]
		public int WeightStartIndex
		{
			get
			{
				return _WeightStartIndex;
			}
			set
			{
				if (_WeightStartIndex != value)
				{
					_WeightStartIndex = value;
					NotifyPropertyChanged("WeightStartIndex");
				}
			}
		}

		[DataMember]
		public int WeightLength
		{
			get
			{
				return _WeightLength;
			}
			set
			{
				if (_WeightLength != value)
				{
					_WeightLength = value;
					NotifyPropertyChanged("WeightLength");
				}
			}
		}

		[DataMember]
		public bool UseSoftwareTare
		{
			get
			{
				return _UseSoftwareTare;
			}
			set
			{
				if (_UseSoftwareTare != value)
				{
					_UseSoftwareTare = value;
					NotifyPropertyChanged("UseSoftwareTare");
				}
			}
		}
	}
}
