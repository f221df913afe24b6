/*
 * Holds one balance line of a given Type, with initial, in/out, report and transfer amounts and
 * the times of the latest book and fund movements. CashDrawerValue combines three of those
 * amounts.
 */
using System;


namespace Brimera.Objects
{
	[System.Runtime.Serialization.DataContract]
	public class CashBookLine : BaseObject
	{
		[System.Runtime.Serialization.DataMember]
		public string Type { get; set; }
		[System.Runtime.Serialization.DataMember]
		public decimal Value { get; set; }
		[System.Runtime.Serialization.DataMember]
		public DateTime? xModifiedDate { get; set; }
		[System.Runtime.Serialization.DataMember]
		public DateTime? LastCashBookMovementDate { get; set; }
		[System.Runtime.Serialization.DataMember]
		public DateTime? LastCashFundMovementDate { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string xModifiedBy { get; set; }

		[System.Runtime.Serialization.DataMember]
		public decimal InitialValue
		{
			get { return _InitialValue; }
			set
			{
				if (_InitialValue != value)
				{
					_InitialValue = value;
					NotifyPropertyChanged("InitialValue");
				}
			}
		}

		/// <summary>
		/// Not part of CashDrawerValue, nor of any total in CashBookAccountBalanceData.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Decimal TransferValue { get; set; }

		/// <summary>
		/// Unlike InitialValue, this and the other auto-properties raise no change notification.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public decimal InOutValue { get; set; }
		/// <summary>
		/// A data member, so it survives serialization and keeps CashDrawerValue whole after
		/// deserialization.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public decimal ReportValue { get; set; }

		public decimal CashDrawerValue
		{
			get
			{
				// Example: InitialValue 200, ReportValue 35 and InOutValue -50 give 185.
				return InitialValue + ReportValue + InOutValue;
			}
		}

		decimal _InitialValue;
	}
}
