/*
 * Describes one special offer as a serializable object: code, category, name, quantity bounds, a
 * value, and a type that sets how the value reads. Some setters raise a notification only on a
 * real change. Description, Products, Target, SpecialOfferId and xModifiedDate are plain
 * properties that raise none. DisplayedValue is derived from Value and Type, so both of their
 * setters announce it too.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SpecialOffer : BaseObject
	{
		public static readonly string DiscountDefaultName = "REMISE";

		public static readonly string FilePrefix = "SPOF";

		/// <summary>
		/// Ten fixed identifiers whose fourth group counts 1 to 10, the tenth written as
		/// hexadecimal A; being constants, they are the same in every run.
		/// </summary>
		public static readonly Guid SalesOrderSpecialOffer1Id = new Guid("00000000-0000-0000-0001-000000000000");
		public static readonly Guid SalesOrderSpecialOffer2Id = new Guid("00000000-0000-0000-0002-000000000000");
		public static readonly Guid SalesOrderSpecialOffer3Id = new Guid("00000000-0000-0000-0003-000000000000");
		public static readonly Guid SalesOrderSpecialOffer4Id = new Guid("00000000-0000-0000-0004-000000000000");
		public static readonly Guid SalesOrderSpecialOffer5Id = new Guid("00000000-0000-0000-0005-000000000000");
		public static readonly Guid SalesOrderSpecialOffer6Id = new Guid("00000000-0000-0000-0006-000000000000");
		public static readonly Guid SalesOrderSpecialOffer7Id = new Guid("00000000-0000-0000-0007-000000000000");
		public static readonly Guid SalesOrderSpecialOffer8Id = new Guid("00000000-0000-0000-0008-000000000000");
		public static readonly Guid SalesOrderSpecialOffer9Id = new Guid("00000000-0000-0000-0009-000000000000");
		public static readonly Guid SalesOrderSpecialOffer10Id = new Guid("00000000-0000-0000-000A-000000000000");

		public SpecialOffer()
		{
			// Set to local time when an instance is created with new.
			this.xModifiedDate = DateTime.Now;
		}

		[DataMember]
		public Guid SpecialOfferId { get; set; }

		[DataMember]
		public DateTime xModifiedDate { get; set; }

		private string _Code;
		[DataMember]
		public string Code
		{
			get { return this._Code; }
			set
			{
				if (this._Code != value)
				{
					this._Code = value;
					this.NotifyPropertyChanged("Code");
				}
			}
		}

		private string _Category;
		[DataMember]
		public string Category
		{
			get { return this._Category; }
			set
			{
				if (this._Category != value)
				{
					this._Category = value;
					this.NotifyPropertyChanged("Category");
				}
			}
		}

		private string _Name;
		[DataMember]
		public string Name
		{
			get { return this._Name; }
			set
			{
				if (this._Name != value)
				{
					this._Name = value;
					this.NotifyPropertyChanged("Name");
				}
			}
		}

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string Products { get; set; }

		private bool _IsActive;
		[DataMember]
		public bool IsActive
		{
			get { return this._IsActive; }
			set
			{
				if (this._IsActive != value)
				{
					this._IsActive = value;
					this.NotifyPropertyChanged("IsActive");
				}
			}
		}

		private int _MaxQty;
		[DataMember]
		public int MaxQty
		{
			get { return this._MaxQty; }
			set
			{
				if (this._MaxQty != value)
				{
					this._MaxQty = value;
					this.NotifyPropertyChanged("MaxQty");
				}
			}
		}

		private int _MinQty;
		[DataMember]
		public int MinQty
		{
			get { return this._MinQty; }
			set
			{
				if (this._MinQty != value)
				{
					this._MinQty = value;
					this.NotifyPropertyChanged("MinQty");
				}
			}
		}

		private double _Value;
		[DataMember]
		public double Value
		{
			get { return this._Value; }
			set
			{
				if (this._Value != value)
				{
					this._Value = value;
					this.NotifyPropertyChanged("Value");
					this.NotifyPropertyChanged("DisplayedValue");
				}
			}
		}

		private ESpecialOfferType _Type;
		[DataMember]
		public ESpecialOfferType Type
		{
			get { return this._Type; }
			set
			{
				if (this._Type != value)
				{
					this._Type = value;
					this.NotifyPropertyChanged("Type");
					this.NotifyPropertyChanged("DisplayedValue");
				}
			}
		}

		[DataMember]
		public ESpecialOfferTarget Target { get; set; }

		public string DisplayedValue
		{
			get
			{
				// Absolute values use the currency format. The additional types use the percent
				// format, where 0.1 reads as ten percent, followed by extra wording. Any other
				// type shows only the percent. Both formats follow the current culture.
				if (this.Type == ESpecialOfferType.Absolute)
					return this.Value.ToString("c");
				if (this.Type == ESpecialOfferType.AdditionalPercentage)
					return $"{this.Value:p} en plus d'autres remises";
				if (this.Type == ESpecialOfferType.AdditionalDiscountItemPercentage)
					return $"{this.Value:p} avec un article remise (calcule sur le restant à payer)";
				return this.Value.ToString("p");
			}
		}
	}
}
