/*
 * Nested settings for a PC-connected scale, serialized inside BalanceOptions: a model number, a
 * receipt-printing switch and the scale display height.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class BalancePCOptions : BaseObject
	{
		private int _Model;
		private bool _PrintReceipt;
		private double _ScaleDisplayHeight;

		/// <summary>
		/// Receipt printing starts enabled and the display height starts at 124.0; Model stays
		/// zero.
		/// </summary>
		public BalancePCOptions()
		{
			_PrintReceipt = true;
			_ScaleDisplayHeight = 124.0;
		}

		[DataMember]
		public int Model
		{
			get
			{
				return _Model;
			}
			set
			{
				if (_Model != value)
				{
					_Model = value;
					NotifyPropertyChanged("Model");
				}
			}
		}

		[DataMember]
		public bool PrintReceipt
		{
			get
			{
				return _PrintReceipt;
			}
			set
			{
				if (_PrintReceipt != value)
				{
					_PrintReceipt = value;
					NotifyPropertyChanged("PrintReceipt");
				}
			}
		}

		[DataMember]
		public double ScaleDisplayHeight
		{
			get
			{
				return _ScaleDisplayHeight;
			}
			set
			{
				// Uses exact floating-point comparison, so any different double, however small the
				// difference, raises a notification.
				if (_ScaleDisplayHeight != value)
				{
					_ScaleDisplayHeight = value;
					NotifyPropertyChanged("ScaleDisplayHeight");
				}
			}
		}
	}
}
