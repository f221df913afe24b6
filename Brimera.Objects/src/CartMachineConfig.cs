/*
 * Stores ringing and time-limit settings as JSON and decides from a creation time whether a cart
 * or its notification has expired. Both checks compare against DateTime.Now, so creation times are
 * expected in local time. A limit of zero or less disables its check.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class CartMachineConfig : BaseObject
	{
		bool _Ring;
		int _RingToneIndex;
		int _NotificationLimitInMinutes;
		int _ValidationLimitInMinutes;

		public static CartMachineConfig Deserialize(string dataInJson)
		{
			if (string.IsNullOrEmpty(dataInJson))
			{
				return new CartMachineConfig();
			}
			return ObjectHelper.DeserializeObject<CartMachineConfig>(dataInJson, true);
		}

		public static string Serialize(CartMachineConfig data)
		{
			return ObjectHelper.SerializeObject(data, true);
		}

		/// <summary>
		/// Defaults are ringing on with tone 1 and notifications expiring after 5 minutes.
		/// ValidationLimitInMinutes stays 0, so carts never expire until a limit is set.
		/// </summary>
		public CartMachineConfig()
		{
			_RingToneIndex = 1;
			_Ring = true;
			_NotificationLimitInMinutes = 5;
		}

		[DataMember]
		public bool Ring
		{
			get
			{
				return _Ring;
			}
			set
			{
				if (_Ring != value)
				{
					_Ring = value;
					NotifyPropertyChanged("Ring");
				}
			}
		}

		[DataMember]
		public int RingToneIndex
		{
			get
			{
				return _RingToneIndex;
			}
			set
			{
				if (_RingToneIndex != value)
				{
					_RingToneIndex = value;
					NotifyPropertyChanged("RingToneIndex");
				}
			}
		}

		[DataMember]
		public int NotificationLimitInMinutes
		{
			get
			{
				return _NotificationLimitInMinutes;
			}
			set
			{
				if (_NotificationLimitInMinutes != value)
				{
					_NotificationLimitInMinutes = value;
					NotifyPropertyChanged("NotificationLimitInMinutes");
				}
			}
		}

		[DataMember]
		public int ValidationLimitInMinutes
		{
			get
			{
				return _ValidationLimitInMinutes;
			}
			set
			{
				if (_ValidationLimitInMinutes != value)
				{
					_ValidationLimitInMinutes = value;
					NotifyPropertyChanged("ValidationLimitInMinutes");
				}
			}

		}

		public bool IsCartObsolete(DateTime createDateTime)
		{
			// For example, a cart created at 10:00 with a 30-minute limit becomes obsolete once
			// the clock passes 10:30.
			return ValidationLimitInMinutes > 0 && createDateTime.AddMinutes(ValidationLimitInMinutes) < DateTime.Now;
		}

		public bool IsNotificationObsolete(DateTime createDateTime, DateTime? stopNotificationDate = null)
		{
			// A stop date later than the creation time ends the notification at once, whatever the
			// limit.
			if (stopNotificationDate.HasValue && stopNotificationDate.Value > createDateTime)
			{
				return true;
			}
			return NotificationLimitInMinutes > 0 && createDateTime.AddMinutes(NotificationLimitInMinutes) < DateTime.Now;
		}

		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
