/*
 * Carries a serializable balance for one cash drawer and journal as a list of CashBookLine
 * details. Each total is recomputed on every read by summing one column of Details, and
 * CashDrawerValue adds three of those sums. Deserialize and Serialize both go through
 * ObjectHelper, and a null or empty JSON string gives a fresh instance whose Details list is
 * empty. CashFundDetails is derived from Details on first read and then kept.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	[System.Runtime.Serialization.DataContract]
	public class CashBookAccountBalanceData : BaseObject
	{
		public CashBookAccountBalanceData()
		{
			_Details = new List<CashBookLine>();
		}
		public static CashBookAccountBalanceData Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return Brimera.Objects.ObjectHelper.DeserializeObject<CashBookAccountBalanceData>(dataInJson, true);
			}
			else
			{
				return new CashBookAccountBalanceData();
			}
		}

		public static string Serialize(CashBookAccountBalanceData data)
		{
			return Brimera.Objects.ObjectHelper.SerializeObject(data, true);
		}

		public System.Decimal Value
		{
			get
			{
				// DefaultIfEmpty makes an empty Details list sum to zero. Details must not be null
				// when any total is read.
				return _Details.Select(it => it.Value).DefaultIfEmpty().Sum();
			}
		}

		public System.Decimal ReportValue
		{
			get
			{
				return _Details.Select(it => it.ReportValue).DefaultIfEmpty().Sum();
			}
		}

		public System.Decimal InitialValue
		{
			get
			{
				return _Details.Select(it=>it.InitialValue).DefaultIfEmpty().Sum();
			}
		}

		public decimal CashDrawerValue
		{
			get
			{
				// Example: InitialValue 100, InOutValue -20 and ReportValue 50 give 130, the same
				// as adding up each line's CashDrawerValue.
				return InitialValue + InOutValue + ReportValue;
			}
		}

		public System.Decimal InOutValue
		{
			get
			{
				return _Details.Select(it=>it.InOutValue).DefaultIfEmpty().Sum();
			}
		}

		[System.Runtime.Serialization.DataMember]
		public string CashDrawerCode
		{
			get { return _CashDrawerCode; }
			set
			{
				if (_CashDrawerCode != value)
				{
					_CashDrawerCode = value;
					NotifyPropertyChanged("CashDrawerCode");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public int JournalNumber
		{
			get { return _JournalNumber; }
			set
			{
				if (_JournalNumber != value)
				{
					_JournalNumber = value;
					NotifyPropertyChanged("JournalNumber");
				}
			}
		}

		[System.Runtime.Serialization.DataMember]
		public System.DateTime xModifiedDate { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string xModifiedUserLogin { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string xModifiedPosMachineName { get; set; }

		[System.Runtime.Serialization.DataMember]
		public List<CashBookLine> Details
		{
			get { return _Details; }
			set
			{
				if (_Details != value)
				{
					_Details = value;
					NotifyPropertyChanged("Details");
				}
			}
		}

		public List<CashBookLine> CashFundDetails
		{
			get
			{
				// Built once, on first read, and cached. It holds at most one line, the first
				// whose Type is exactly "ESP", and later changes to Details do not alter it.
				if (_CashFundDetails == null)
				{
					_CashFundDetails = new List<CashBookLine>();
					foreach (var item in Details)
					{
						if (item.Type == "ESP")
						{
							_CashFundDetails.Add(item);
							break;
						}
					}
				}
				return _CashFundDetails;
			}
		}

		string _CashDrawerCode;
		int _JournalNumber;
		List<CashBookLine> _Details;
		List<CashBookLine> _CashFundDetails;
	}
}
