/*
 * Carries the text of an order label: barcode, order name, product and its detail, customer note,
 * name and phone, planned date, payment status, item index and store identity. Every value is a
 * preformatted string, so the model does no date, number or currency formatting itself. Each
 * setter stores its value and calls NotifyPropertyChanged from BaseObject only when the value
 * changes. CreateTestInstance builds a fully populated sample instance.
 */
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Without a DataContract attribute, serializers fall back to the public properties; the
	/// private backing fields are not written.
	/// </summary>
	public class MilaNorLabelModel : BaseObject
	{
		private string _Barcode;
		private string _CmdName;
		private string _ProductName;
		private string _ProductDetail;
		private string _CustomerInformation;
		private string _CustomerName;
		private string _CustomerPhone;
		private string _PlanificationDate;
		private string _CashInStatus;
		private string _IndexOfItem;
		private string _StoreIdentity;

		public string Barcode
		{
			get { return _Barcode; }
			set
			{
				if (_Barcode != value)
				{
					_Barcode = value;
					NotifyPropertyChanged("Barcode");
				}
			}
		}
		
		public string CmdName
		{
			get { return _CmdName; }
			set
			{
				if (_CmdName != value)
				{
					_CmdName = value;
					NotifyPropertyChanged("CmdName");
				}
			}
		}

		public string ProductName
		{
			get { return _ProductName; }
			set
			{
				if (_ProductName != value)
				{
					_ProductName = value;
					NotifyPropertyChanged("ProductName");
				}
			}
		}

		public string ProductDetail
		{
			get { return _ProductDetail; }
			set
			{
				if (_ProductDetail != value)
				{
					_ProductDetail = value;
					NotifyPropertyChanged("ProductDetail");
				}
			}
		}

		public string CustomerInformation
		{
			get { return _CustomerInformation; }
			set
			{
				if (_CustomerInformation != value)
				{
					_CustomerInformation = value;
					NotifyPropertyChanged("CustomerInformation");
				}
			}
		}

		public string CustomerName
		{
			get { return _CustomerName; }
			set
			{
				if (_CustomerName != value)
				{
					_CustomerName = value;
					NotifyPropertyChanged("CustomerName");
				}
			}
		}

		public string CustomerPhone
		{
			get { return _CustomerPhone; }
			set
			{
				if (_CustomerPhone != value)
				{
					_CustomerPhone = value;
					NotifyPropertyChanged("CustomerPhone");
				}
			}
		}

		/// <summary>
		/// Already formatted text, not a DateTime, unlike the DateTime? of the same name in
		/// SalesOrderDetailForPreparation.
		/// </summary>
		public string PlanificationDate
		{
			get { return _PlanificationDate; }
			set
			{
				if (_PlanificationDate != value)
				{
					_PlanificationDate = value;
					NotifyPropertyChanged("PlanificationDate");
				}
			}
		}

		public string CashInStatus
		{
			get { return _CashInStatus; }
			set
			{
				if (_CashInStatus != value)
				{
					_CashInStatus = value;
					NotifyPropertyChanged("CashInStatus");
				}
			}
		}

		/// <summary>
		/// Free text such as "10/10" in the sample; nothing here parses or checks it.
		/// </summary>
		public string IndexOfItem
		{
			get { return _IndexOfItem; }
			set
			{
				if (_IndexOfItem != value)
				{
					_IndexOfItem = value;
					NotifyPropertyChanged("IndexOfItem");
				}
			}
		}

		public string StoreIdentity
		{
			get { return _StoreIdentity; }
			set
			{
				if (_StoreIdentity != value)
				{
					_StoreIdentity = value;
					NotifyPropertyChanged("StoreIdentity");
				}
			}
		}

		/// <summary>
		/// Returns a new instance on each call with fixed sample values. Barcode and CmdName hold
		/// the same text, and CustomerPhone is set before CustomerName, which only changes the
		/// order of the NotifyPropertyChanged calls.
		/// </summary>
		public static MilaNorLabelModel CreateTestInstance()
		{
			return new MilaNorLabelModel
			{
				Barcode = "CMD 2025-00125",
				CmdName = "CMD 2025-00125",
				ProductName = "Pizza Napolitaine",
				ProductDetail = "sans anchois, sans capre",
				CustomerInformation = "Joyeux anniversaire",
				PlanificationDate = "mar 23 septembre 11H30",
				CashInStatus = "Payée",
				CustomerPhone = "Tel : 01 23 45 67 89",
				CustomerName = "Camille",
				IndexOfItem = "10/10",
				StoreIdentity = "Boutique Exemple - Centre"
			};
		}
	}
}
