/*
 * Holds stock data for one product: current quantity, low and maximum levels, the actions chosen
 * for low or empty stock, a comment, and four slots of past inventory counts. Most serialized
 * properties raise a change notification through the base class only when the new value differs
 * from the stored one. Some of them also announce the derived properties that read them. Derived
 * values are computed on every read and are not data members, so data-contract serialization does
 * not write them.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ProductInStock : BaseObject
{
	/// <summary>
	/// Static readonly, so it is shared by all instances and is not part of the serialized data.
	/// </summary>
	public static readonly string FilePrefix = "PIS_";
	
	private decimal _QtyInStock;
	private decimal _LowLevel;
	private int _LowLevelAction;
    private int _OutOfStockAction;
	/// <summary>
	/// null! only silences the nullable warning, so this field and the other comment fields start
	/// out null until they are assigned.
	/// </summary>
	private string _Comment = null!;
	private decimal _MaxLevel;
	private decimal? _LastInventoryQty;
	private DateTime? _LastInventoryDate;
	private decimal? _LastLastInventoryQty;
	private DateTime? _LastLastInventoryDate;
	private string _LastInventoryComment = null!;
	private string _LastLastInventoryComment = null!;
	private decimal? _LastLastLastInventoryQty;
	private DateTime? _LastLastLastInventoryDate;
	private string _LastLastLastInventoryComment = null!;
	private decimal? _LastLastLastLastInventoryQty;
	private DateTime? _LastLastLastLastInventoryDate;
	private string _LastLastLastLastInventoryComment = null!;

	/// <summary>
	/// xModifiedDate, ProductId and PendingOrdersQty are plain auto-properties, so changing them
	/// raises no notification.
	/// </summary>
	[DataMember]
	public DateTime xModifiedDate { get; set; }

	[DataMember]
	public Guid ProductId { get; set; }

	[DataMember]
	public decimal PendingOrdersQty { get; set; }

	[DataMember]
	public decimal QtyInStock
	{
		get => _QtyInStock;
		set
		{
			// Comparing before assigning means that setting the same quantity again neither writes
			// the field nor notifies listeners.
			if (_QtyInStock != value)
			{
				_QtyInStock = value;
				
				// The property name is passed as a string literal, so renaming the property
				// without updating the string silently breaks its notification.
				NotifyPropertyChanged("QtyInStock");
			}
		}
	}

	[DataMember]
	public decimal LowLevel
	{
		get => _LowLevel;
		set
		{
			if (_LowLevel != value)
			{
				_LowLevel = value;
				
				NotifyPropertyChanged("LowLevel");
				// IsLowLevelPositive is computed from LowLevel and has no setter, so it must be
				// announced here or its listeners would keep a stale value.
				NotifyPropertyChanged("IsLowLevelPositive");
			}
		}
	}

	/// <summary>
	/// A LowLevel of zero or below gives false.
	/// </summary>
	public bool IsLowLevelPositive => LowLevel > 0;

	[DataMember]
	public int LowLevelAction
	{
		get => _LowLevelAction;
		set
		{
			if (_LowLevelAction != value)
			{
				_LowLevelAction = value;
				
				NotifyPropertyChanged("LowLevelAction");
                // LowLevelActionObject is derived from the code, so it is announced together with
                // it.
                NotifyPropertyChanged("LowLevelActionObject");
            }
		}
	}

	/// <summary>
	/// Resolved on every read by scanning the action list. An unknown code gives
	/// LowLevelActionObject.None, not null.
	/// </summary>
	public LowLevelActionObject LowLevelActionObject => LowLevelActionObject.GetByCode(LowLevelAction);

    [DataMember]
	public int OutOfStockAction
	{
		get => _OutOfStockAction;
		set
		{
			if (_OutOfStockAction != value)
			{
				_OutOfStockAction = value;
				
				NotifyPropertyChanged("OutOfStockAction");
                NotifyPropertyChanged("OutOfStockActionObject");
            }
		}
	}

    /// <summary>
    /// Same lookup for the empty-stock action; any code other than 0 or 1 maps to None.
    /// </summary>
    public OutOfStockActionObject OutOfStockActionObject => OutOfStockActionObject.GetByCode(OutOfStockAction);

    [DataMember]
	public string Comment
	{
		get => _Comment;
		set
		{
			// Uses string value equality, so assigning another string with the same text does not
			// notify, while changing null to an empty string does.
			if (_Comment != value)
			{
				_Comment = value;
				
				NotifyPropertyChanged("Comment");
			}
		}
	}

	[DataMember]
	public decimal MaxLevel
	{
		get => _MaxLevel;
		set
		{
			if (_MaxLevel != value)
			{
				_MaxLevel = value;
				
				NotifyPropertyChanged("MaxLevel");
			}
		}
	}

	/// <summary>
	/// Last through LastLastLastLast form four history slots, each with a quantity, a date and a
	/// comment. Each setter stores only its own slot and never moves values between slots.
	/// </summary>
	[DataMember]
	public decimal? LastInventoryQty
	{
		get => _LastInventoryQty;
		set
		{
			// Lifted nullable comparison: null against any number counts as a change, and null
			// against null does not.
			if (_LastInventoryQty != value)
			{
				_LastInventoryQty = value;
				
				NotifyPropertyChanged("LastInventoryQty");
			}
		}
	}

	[DataMember]
	public DateTime? LastInventoryDate
	{
		get => _LastInventoryDate;
		set
		{
			if (_LastInventoryDate != value)
			{
				_LastInventoryDate = value;
				
				NotifyPropertyChanged("LastInventoryDate");
			}
		}
	}

	[DataMember]
	public decimal? LastLastInventoryQty
	{
		get => _LastLastInventoryQty;
		set
		{
			if (_LastLastInventoryQty != value)
			{
				_LastLastInventoryQty = value;
				
				NotifyPropertyChanged("LastLastInventoryQty");
			}
		}
	}

	[DataMember]
	public DateTime? LastLastInventoryDate
	{
		get => _LastLastInventoryDate;
		set
		{
			if (_LastLastInventoryDate != value)
			{
				_LastLastInventoryDate = value;
				
				NotifyPropertyChanged("LastLastInventoryDate");
			}
		}
	}

	[DataMember]
	public string LastInventoryComment
	{
		get => _LastInventoryComment;
		set
		{
			if (_LastInventoryComment != value)
			{
				_LastInventoryComment = value;
				
				NotifyPropertyChanged("LastInventoryComment");
			}
		}
	}

	[DataMember]
	public string LastLastInventoryComment
	{
		get => _LastLastInventoryComment;
		set
		{
			if (_LastLastInventoryComment != value)
			{
				_LastLastInventoryComment = value;
				
				NotifyPropertyChanged("LastLastInventoryComment");
			}
		}
	}

	[DataMember]
	public decimal? LastLastLastInventoryQty
	{
		get => _LastLastLastInventoryQty;
		set
		{
			if (_LastLastLastInventoryQty != value)
			{
				_LastLastLastInventoryQty = value;
				
				NotifyPropertyChanged("LastLastLastInventoryQty");
			}
		}
	}

	[DataMember]
	public DateTime? LastLastLastInventoryDate
	{
		get => _LastLastLastInventoryDate;
		set
		{
			if (_LastLastLastInventoryDate != value)
			{
				_LastLastLastInventoryDate = value;
				
				NotifyPropertyChanged("LastLastLastInventoryDate");
			}
		}
	}

	[DataMember]
	public string LastLastLastInventoryComment
	{
		get => _LastLastLastInventoryComment;
		set
		{
			if (_LastLastLastInventoryComment != value)
			{
				_LastLastLastInventoryComment = value;

                NotifyPropertyChanged("LastLastLastInventoryComment");
            }
		}
	}

	[DataMember]
	public decimal? LastLastLastLastInventoryQty
	{
		get => _LastLastLastLastInventoryQty;
		set
		{
			if (_LastLastLastLastInventoryQty != value)
			{
				_LastLastLastLastInventoryQty = value;

                NotifyPropertyChanged("LastLastLastLastInventoryQty");
            }
		}
	}

	[DataMember]
	public DateTime? LastLastLastLastInventoryDate
	{
		get => _LastLastLastLastInventoryDate;
		set
		{
			if (_LastLastLastLastInventoryDate != value)
			{
				_LastLastLastLastInventoryDate = value;

                NotifyPropertyChanged("LastLastLastLastInventoryDate");
            }
		}
	}

	[DataMember]
	public string LastLastLastLastInventoryComment
	{
		get => _LastLastLastLastInventoryComment;
		set
		{
			if (_LastLastLastLastInventoryComment != value)
			{
				_LastLastLastLastInventoryComment = value;

                NotifyPropertyChanged("LastLastLastLastInventoryComment");
            }
		}
	}

	/// <summary>
	/// Nonzero only when MaxLevel is positive and stock is strictly below LowLevel. Example:
	/// MaxLevel 50, LowLevel 10 and stock 4 give 46, which brings stock back to 50. Stock 10 gives
	/// 0, because being equal to LowLevel is not below it.
	/// </summary>
	public decimal QtyToRefill
	{
		get
		{
			// A MaxLevel of zero or less turns refilling off, whatever the stock.
			if (MaxLevel > 0 && QtyInStock < LowLevel)
			{
				return MaxLevel - QtyInStock;
			}
			return 0;
		}
	}
}
