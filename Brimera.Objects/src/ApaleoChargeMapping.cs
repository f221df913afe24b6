/*
 * Holds one row of a tax mapping, pairing a point-of-sale tax name and code with a remote tax code
 * and a sub-account id; ApaleoConfig keeps a list of these in ChargeMappings and serializes it as
 * a data contract.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class ApaleoChargeMapping : BaseObject
	{
		private string _PosTaxName;
		private string _PosTaxCode;
		private string _ApaleoTaxCode;
		private string _SubAccountId;

		public ApaleoChargeMapping()
		{
		}

		[DataMember]
		public string PosTaxName
		{
			get
			{
				return _PosTaxName;
			}
			set
			{
				// Each setter stores the value and raises a change notification only when it
				// differs, so assigning the same string again stays silent.
				if (_PosTaxName != value)
				{
					_PosTaxName = value;
					NotifyPropertyChanged("PosTaxName");
				}
			}
		}

		[DataMember]
		public string PosTaxCode
		{
			get
			{
				return _PosTaxCode;
			}
			set
			{
				if (_PosTaxCode != value)
				{
					_PosTaxCode = value;
					NotifyPropertyChanged("PosTaxCode");
				}
			}
		}

		[DataMember]
		public string ApaleoTaxCode
		{
			get
			{
				return _ApaleoTaxCode;
			}
			set
			{
				if (_ApaleoTaxCode != value)
				{
					_ApaleoTaxCode = value;
					NotifyPropertyChanged("ApaleoTaxCode");
				}
			}
		}

		[DataMember]
		public string SubAccountId
		{
			get
			{
				return _SubAccountId;
			}
			set
			{
				if (_SubAccountId != value)
				{
					_SubAccountId = value;
					NotifyPropertyChanged("SubAccountId");
				}
			}
		}
	}
}
