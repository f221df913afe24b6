/*
 * Models one payment on a sales order; setters call the base class's NotifyPropertyChanged only
 * when they receive a different value. Amounts derive from Qty and Value, with optional tip and
 * excess values folded in by the total properties. OperationType holds one of the static code
 * strings, and xFlags packs bit flags read through SalesOrderPaymentFlagsHelper. Static helpers
 * build a credit-note barcode from a receipt number and choose a display label from type and
 * operation codes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContractAttribute()]
	public class SalesOrderPayment : BaseObject
	{

        /// <summary>
        /// Leading token of every barcode built by ComputeCreditNoteBarCode; as a const it is
        /// compiled into any assembly that reads it, so changing it means rebuilding those
        /// assemblies too.
        /// </summary>
        public const string BARCODE_CreditNodetype = "8";

		[DataMemberAttribute()]
		public Guid SalesOrderPaymentId { get; set; }
		
		[DataMemberAttribute()]
		public Guid SalesOrderId { get; set; }
		
		private string _Type;
		[DataMemberAttribute()]
		public string Type
        {
            get { return _Type; }
			set
            {
				// String != is ordinal, so a change in letter case alone counts as a new value and
				// raises a notice.
				if(_Type != value)
                {
					_Type = value;
					NotifyPropertyChanged("Type");
				}
			}
		}
        
		private string _BarCode;
		[DataMemberAttribute()]
		public string BarCode
        {
            get { return _BarCode; }
			set
            {
				if(_BarCode != value)
                {
					_BarCode = value;
					NotifyPropertyChanged("BarCode");
				}
			}
		}
		
		/// <summary>
		/// Fixed texts for AdditionalInfo; being readonly they can't be reassigned at run time,
		/// unlike the OperationType codes further down.
		/// </summary>
		public static readonly string AdditionalInfo_SalesToAccount = "MISE EN COMPTE";

		public static readonly string AdditionalInfo_PayWithAccount = "DEDUCTION DU COMPTE";

		public static readonly string AdditionalInfo_MonneyToAccount = "DEPOT";

		public static readonly string AdditionalInfo_ToBill = "A FACTURER";

		public static readonly string AdditionalInfo_Billing = "FACTURATION";

        private string _AdditionalInfo;
		[DataMemberAttribute()]
		public string AdditionalInfo
        {
            get { return _AdditionalInfo; }
			set
            {
				if(_AdditionalInfo != value)
                {
					_AdditionalInfo = value;
					NotifyPropertyChanged("AdditionalInfo");
				}
			}
		}
		
        private decimal _Value;
		[DataMemberAttribute()]
		public decimal Value
        {
            get { return _Value; }
			set
            {
				if(_Value != value)
                {
					_Value = value;
					NotifyPropertyChanged("Value");
				}
			}
		}
		
        private int _Qty;
		[DataMemberAttribute()]
		public int Qty
        {
            get { return _Qty; }
			set
            {
				if(_Qty != value)
                {
					_Qty = value;
					NotifyPropertyChanged("Qty");
				}
			}
		}

        /// <summary>
        /// Qty times Value plus the tip, with a null tip counting as zero: Qty 2, Value 10.50 and
        /// TipValue 1 give 22.00.
        /// </summary>
        public decimal TotalPaymentValue
        {
            get { return Convert.ToDecimal(_Qty) * Value + TipValue.GetValueOrDefault(); }
        }

		/// <summary>
		/// Same product without the tip, so it differs from TotalPaymentValue only when TipValue is
		/// set.
		/// </summary>
		public decimal TotalValue
		{
            get { return Convert.ToDecimal(_Qty) * Value; }
		}


        /// <summary>
        /// Subtracts the final excess, with null counting as zero: TotalPaymentValue 22.00 and
        /// FinalExcessValue 3 yield 19.00.
        /// </summary>
        public decimal TotalKeptValue
        {
            get { return TotalPaymentValue - FinalExcessValue.GetValueOrDefault(); }
        }

		
		/// <summary>
		/// Negated TotalValue: Qty 2 and Value 10.50 give -21.00.
		/// </summary>
		public decimal TotalValueInverse
		{
            get { return -TotalValue; }
		}
		
		
		[DataMemberAttribute()]
		public DateTime CreateDate { get; set; }

        private string _CreateUserLogin;
        [DataMember()]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged("CreateUserLogin");
                }
            }
        }

        private string _CreatePosMachineName;
        [DataMember()]
        public string CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            set
            {
                if (_CreatePosMachineName != value)
                {
                    _CreatePosMachineName = value;
                    NotifyPropertyChanged("CreatePosMachineName");
                }
            }
        }

        /// <summary>
        /// Recomputed from Type on each read; the type name is namespace-qualified because this
        /// class's string property PaymentType would otherwise capture the simple name.
        /// </summary>
        public string Label
        {
            get
            {
                return Brimera.Objects.PaymentType.GetPaymentTypeLabel(Type);
            }
        }

        /// <summary>
        /// Stored and serialized separately from the computed Label, so the two can differ.
        /// </summary>
        [DataMemberAttribute()]
        public string PaymentLabel { get; set; }

		[DataMemberAttribute()]
		public int Position { get; set; }

        [DataMemberAttribute()]
        public string CustomerAccountNumber { get; set; }

        [DataMemberAttribute()]
        public decimal? CustomerAccountBalanceAfterOperation { get; set; }

        [DataMemberAttribute()]
        public decimal? CustomerAccountFidelityPointsAfterOperation { get; set; }

        /// <summary>
        /// Expected to hold one of the OperationType code strings below; comparisons against them
        /// are ordinal and case-sensitive.
        /// </summary>
        [DataMemberAttribute()]
        public string OperationType { get; set; }

        /// <summary>
        /// Plain static fields, not readonly, so reassigning one at run time changes what
        /// IsMoneyBack and GetPaymentLabel match.
        /// </summary>
        public static string OperationTypeMonneyBack = "RM";
        public static string OperationTypePayment = "PAY";
        public static string OperationTypeNegativePayment = "REMB";
        public static string OperationTypeInAccount = "ICA";
        public static string OperationTypeOutAccount = "OCA";
        public static string OperationTypeEmitCreditNote = "EAV";
        public static string OperationTypeAcceptCreditNote = "RAV";
        public static string OperationTypeOutAdvanceOnOrderSalesOrder = "OAVC";
        public static string OperationTypeInAdvanceOnOrderSalesOrder = "IAVC";
        public static string OperationTypeAcceptCreditNoteForce = "RAVF";
        public static string OperationTypeAcceptGiftCard = "RGC";
        public static string OperationTypeEmitGiftCard = "EGC";
        public static string OperationTypeTip = "TIP";
        public static string OperationTypeToBill = "TAF";
        public static string OperationTypeBilled = "TF";
        public static string OperationTypePayDesk = "PYDK";
        public static string OperationTypeCashAutomate = "CASHAUT";
        public static string OperationTypePmsTransfer = "PMS";


        /// <summary>
        /// True only when OperationType equals the money-back code exactly; a null OperationType
        /// gives false.
        /// </summary>
        public bool IsMoneyBack
        {
            get
            {
                return OperationType == OperationTypeMonneyBack;
            }
        }

        [DataMemberAttribute()]
        public bool IsCancelled { get; set; }

        [DataMemberAttribute()]
        public string OperationCode { get; set; }

        public static string AdditionalInfoRawCmds = "RAWCMDS";

        [DataMemberAttribute()]
        public string Classification { get; set; }

        /// <summary>
        /// The Extra slots are generic int and string values with change notices; nothing in this
        /// class reads them.
        /// </summary>
        private int? _ExtraI1;
        [DataMemberAttribute()]
        public int? ExtraI1
        {
            get { return _ExtraI1; }
            set
            {
                if (_ExtraI1 != value)
                {
                    _ExtraI1 = value;
                    NotifyPropertyChanged("ExtraI1");
                }
            }
        }

        private int? _ExtraI2;
        [DataMemberAttribute()]
        public int? ExtraI2
        {
            get { return _ExtraI2; }
            set
            {
                if (_ExtraI2 != value)
                {
                    _ExtraI2 = value;
                    NotifyPropertyChanged("ExtraI2");
                }
            }
        }

        private string _ExtraS1;
        [DataMemberAttribute()]
        public string ExtraS1
        {
            get { return _ExtraS1; }
            set
            {
                if (_ExtraS1 != value)
                {
                    _ExtraS1 = value;
                    NotifyPropertyChanged("ExtraS1");
                }
            }
        }

        private string _ExtraS2;
        [DataMemberAttribute()]
        public string ExtraS2
        {
            get { return _ExtraS2; }
            set
            {
                if (_ExtraS2 != value)
                {
                    _ExtraS2 = value;
                    NotifyPropertyChanged("ExtraS2");
                }
            }
        }

        private decimal? _TipValue;
		[DataMemberAttribute()]
        public decimal? TipValue
        {
            get { return _TipValue; }
			set
            {
				if(_TipValue != value)
                {
					_TipValue = value;
					NotifyPropertyChanged("TipValue");
                    // InitialExcessValue is derived from TipValue, so a tip change also raises
                    // notices for both excess properties.
                    NotifyPropertyChanged("FinalExcessValue");
                    NotifyPropertyChanged("InitialExcessValue");
				}
			}
		}

        private decimal? _FinalExcessValue;
        [DataMemberAttribute()]
        public decimal? FinalExcessValue
        {
            get { return _FinalExcessValue; }
            set
            {
                if (_FinalExcessValue != value)
                {
                    _FinalExcessValue = value;
                    NotifyPropertyChanged("FinalExcessValue");
                    // InitialExcessValue derives from this value and has no setter of its own, so
                    // its notice is raised here.
                    NotifyPropertyChanged("InitialExcessValue");
                }
            }
        }

        /// <summary>
        /// Excess before the tip: FinalExcessValue 3 and TipValue 1 give 2; null whenever
        /// FinalExcessValue is null, whatever the tip.
        /// </summary>
        public decimal? InitialExcessValue
        {
            get { return FinalExcessValue.HasValue ? FinalExcessValue.Value - TipValue.GetValueOrDefault() : null; }
        }

        private string _OwnerUserLogin;
        [DataMemberAttribute()]
        public string OwnerUserLogin
        {
            get { return _OwnerUserLogin; }
            set
            {
                if (_OwnerUserLogin != value)
                {
                    _OwnerUserLogin = value;
                    NotifyPropertyChanged("OwnerUserLogin");
                }
            }
        }

        /// <summary>
        /// TipValue with its sign flipped, keeping null as null: 2.50 becomes -2.50.
        /// </summary>
        public decimal? GetNegativeTipValue()
        {
            return TipValue.HasValue ? -TipValue.Value : null;
        }

        [DataMemberAttribute()]
        public string CreateBusinessEntityName { get; set; }

        [DataMemberAttribute()]
        public string PaymentType { get; set; }

        [DataMemberAttribute()]
        public string TransactionReceiptCmds { get; set; }

        [DataMemberAttribute()]
        public DateTime xModifiedDate { get; set; }
        /// <summary>
        /// This and SalesOrderCreateUserLogin lack DataMember, so DataContractSerializer does not
        /// carry them.
        /// </summary>
        public string SalesOrderClosedUserLogin { get; set; }

        public string SalesOrderCreateUserLogin { get; set; }

        /// <summary>
        /// ESalesOrderPaymentFlags kept as a raw int so it serializes as a number; the Is
        /// properties below cast it back and test single flags.
        /// </summary>
        [DataMemberAttribute()]
        public int xFlags { get; set; }

        public bool IsCashAutomateTransaction
        {
            get
            {
                return SalesOrderPaymentFlagsHelper.GetIsCashAutomateTransaction((ESalesOrderPaymentFlags)xFlags);
            }
        }

        public bool IsManualValidationForCreditCard
        {
            get { return SalesOrderPaymentFlagsHelper.GetIsManualValidationForCreditCard((ESalesOrderPaymentFlags)xFlags); }
        }

        /// <summary>
        /// Builds a credit-note barcode from a receipt number of the form "A-B-C" and the last
        /// character of brimeraCode. For example "AB3-5-123" with "XY" gives
        /// "8"+"3"+"05"+"0000123"+"Y" = "83050000123Y".
        /// </summary>
        public static string ComputeCreditNoteBarCode(string receiptNumber, string brimeraCode)
        {
            // Null and empty strings both raise ArgumentNullException, for either argument.
            if (string.IsNullOrEmpty(receiptNumber))
                throw new ArgumentNullException(nameof(receiptNumber));
            if(string.IsNullOrEmpty(brimeraCode))
                throw new ArgumentNullException(nameof(brimeraCode));
            // At least two characters are required, although only the last one is used.
            if (brimeraCode.Length < 2)
                throw new ArgumentException("brimeraCode trop court");
            // Exactly three dash-separated parts are needed; "A-B" and "A-B-C-D" both throw.
            var s = receiptNumber.Split('-');
            if(s.Length != 3)
            {
                throw new ArgumentException("N° TICKET INCORRECT");
            }

            // Takes the last character of the first part; an empty first part, as in "-5-123",
            // makes Substring throw ArgumentOutOfRangeException.
            string seatingCode = s[0].Substring(s[0].Length - 1, 1);
            // PadLeft only widens, so parts longer than 2 or 7 characters stay whole and the
            // barcode grows: serial "12345678" keeps all eight digits.
            string servingChitName = s[1].PadLeft(2, '0');
            string serialNumber = s[2].PadLeft(7, '0');

            const string brimeraNodeTypeToken = BARCODE_CreditNodetype;
            var endToken = brimeraCode.Substring(brimeraCode.Length - 1, 1);

            return $"{brimeraNodeTypeToken}{seatingCode}{servingChitName}{serialNumber}{endToken}";
        }

        /// <summary>
        /// The money-back and tip codes take precedence over the payment type; any other operation
        /// type, null included, falls through to the type label.
        /// </summary>
        public static string GetPaymentLabel(string type, string operationType)
        {
            if (operationType == OperationTypeMonneyBack) return "RENDU MONNAIE";
            if (operationType == OperationTypeTip) return "POURBOIRE";
            return Brimera.Objects.PaymentType.GetPaymentTypeLabel(type);
        }

        public static readonly string FilePrefix = "SOP_";
    }
}
