/*
 * Holds one sales order as a data-contract object whose properties raise change notifications,
 * together with static helpers that turn dash-separated order and receipt numbers into digit
 * barcodes and back, build an alternate id and a name prefix, and keep per-level preparation
 * request times. Stored fields feed many read-only properties that derive display strings, totals,
 * dates and yes/no checks; these are recomputed on every read. Most setters return early when the
 * value is unchanged and then notify the property itself, and some also notify dependent
 * properties such as DisplayName, TotalRemainDue or AreSetCompleted. Request times per preparation
 * level are kept in ExtraS1 (exposed as RequestLevelDates) as newline-separated second offsets
 * from SendToPreparationDate: ComputeRequestLevelDates writes them and GetRequestDate reads them
 * back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Only members marked DataMember are serialized, so derived properties such as StatusValue,
    /// TotalDueWithTax or the display strings never travel on their own and are rebuilt from the
    /// serialized members after loading.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class SalesOrder : BaseObject
    {

        /// <summary>
        /// Backing field of Group; the Group property has no DataMember, so this value is not
        /// serialized.
        /// </summary>
        private string _Group;

        /// <summary>
        /// Shown by DisplayPaymentDetails instead of empty payment details when the order is
        /// flagged as a sale on account without payment and no bill has been issued.
        /// </summary>
        public const string SaleOnAccountPaymentLabel = "À FACTURER";

        public static readonly string FilePrefix = "SO__";

        /// <summary>
        /// Backing fields of the notifying properties below. Where the DataMember attribute sits on
        /// the property, the serializer reads and writes through the getter and setter.
        /// </summary>
        private string _Name;
        private string _AdditionalInfo;
        /// <summary>
        /// This field is the serialized member for SubtotalTR. The serializer writes the field
        /// directly, so loading bypasses the SubtotalTR setter and raises no notification.
        /// </summary>
        [DataMember]
        private decimal _SubtotalTR;
        private string _Information;
        private string _PaymentDetails;
        private string _DataOrigin;
        private string _SalesOrderNumber;
        private string _QuotationNumber;
        private string _ReceiptNumber;
        private string _ProofNumber;
        private string _ReportNumber;
        private string _PM_ReportNumber;
        private string _PU_ReportNumber;
        private ESalesStatus _Status;
        private int? _GuestCount;
        private DateTime? _OrderDate;
        private DateTime? _ReservedDate;
        private int? _ReservationDuration;
        private string _ReservationNumber;
        private string _ReservationComment;
        private DateTime? _PlanificationDate;
        private int _OverallSalesOrderSendStatus;
        private DateTime? _SendToPreparationDate;
        private DateTime? _SalesOrderPrintDate;
        private DateTime? _ClosedDate;
        private DateTime? _ArchivedDate;
        private DateTime? _PaymentReceivedDate;
        private decimal _SubTotal;
        private double? _SalesOrderDiscountPercentInfo;
        private decimal _TotalDiscount;
        private decimal _TaxAmount;
        private decimal _TotalDue;
        private decimal _TotalDueWoTax;
        private decimal? _TotalGiftCard;
        private decimal? _TotalOffSale;
        private string _CreateUserLogin;
        private string _ClosedUserLogin;
        private string _ClosedPosMachineName;
        private string _CreatePosMachineName;
        private string _CustomerLogin;
        private string _CustomerPhone;
        private string _CustomerMobile;
        private Guid? _SalesLocationItemId;
        private string _EditPosMachineName;
        private SalesOrderPayment[] _SalesOrderPayments;
        private TaxLine[] _TaxLines;
        private decimal _TotalPaymentReceived;
        private double _SalesOrderDetailCount;
        private double _SalesOrderDetailCountToSend;
        private string _NegativeReason;
        private int? _ExtraI1;
        private int? _ExtraI2;
        private string _ExtraS1;
        private string _DiscountName;
        private string _ExtraS2;
        private string _PosMachineReportNumber;
        private string _ExternalFidBalance;
        private int? _SalesOrderNoteCount;
        private string _BillGroupNumber;
        private string _Location;
        private string _SourceOrigin;
        private string _CustomerComment;
        private string _SpecialOfferCode;
        private decimal? _ExtraD1;
        private decimal? _ExtraD2;
        private int? _SetCompletedCount;
        private int? _SetCount;
        private ECartBehaviourFlag _CartBehavioursFlags;

        /// <summary>
        /// Builds a digits-only note code: "3", then the first part without its leading character
        /// padded to two digits, the second part padded to two, the third padded to seven, then the
        /// check field. Example "C5-12-345" gives "3" + "05" + "12" + "0000345". PadLeft never
        /// truncates, so a part longer than its width widens the result.
        /// </summary>
        public static string ComputeNoteBarCode(string salesOrderNumber)
        {
            // Null or empty input throws. Input that does not split into exactly three parts
            // returns null instead, whereas ComputeReceiptBarCode throws in that case.
            if (string.IsNullOrEmpty(salesOrderNumber)) 
            {
                throw new ArgumentNullException("salesOrderNumber");
            }

            string[] splitted = salesOrderNumber.Split('-');
            if (splitted.Length != 3) return null;
            // Substring(1, ...) drops the first character of the first part. An empty first part
            // (input starting with '-') makes Substring throw ArgumentOutOfRangeException, and a
            // one-character first part gives "00".
            string terminalNumber = splitted[0].Substring(1, splitted[0].Length - 1).PadLeft(2, '0');
            string shiftNumber = splitted[1].PadLeft(2, '0');
            string ticketAsInt = splitted[2].PadLeft(7, '0');

            string check = string.Empty;
            return string.Format("{0}{1}{2}{3}{4}", "3", terminalNumber, shiftNumber, ticketAsInt, check);
        }

        /// <summary>
        /// Reverses the note layout. Input must be exactly 13 characters and start with "3":
        /// characters 1-2 are the terminal, 3-4 the shift and 5-11 the ticket, and character 12 is
        /// not read. Each field loses its leading zeros and is reassembled as "C" +
        /// terminal-shift-ticket, so "3051200003457" gives "C5-12-345". Any other input returns
        /// null rather than throwing.
        /// </summary>
        public static string ParseNoteBarCode(string barcode)
        {
            string prefix = null;
            if (string.IsNullOrEmpty(barcode))
            {
                return prefix;
            };
            if (barcode.Length != 13)
            {
                return prefix;
            }
            if (barcode.Substring(0, 1) != "3")
            {
                return prefix;
            }
            // Characters are not checked for being digits. An all-zero field trims to an empty
            // string, so "3000000000000" gives "C--".
            string terminalNumber = barcode.Substring(1, 2).TrimStart('0');
            string shiftNumber = barcode.Substring(3, 2).TrimStart('0');
            string ticketAsInt = barcode.Substring(5, 7).TrimStart('0');
            prefix = String.Format("{0}{1}-{2}-{3}", "C", terminalNumber, shiftNumber, ticketAsInt);
            return prefix;
        }

        /// <summary>
        /// Same layout as ComputeReceiptBarCode's note counterpart but with a leading "6". Example
        /// "T5-12-345" gives "6" + "05" + "12" + "0000345".
        /// </summary>
        public static string ComputeReceiptBarCode(string receiptNumber)
        {
            if (string.IsNullOrEmpty(receiptNumber)) 
            {
                throw new ArgumentNullException("receiptNumber");
            }

            string[] splitted = receiptNumber.Split('-');
            // A number that does not have exactly three dash-separated parts throws
            // ArgumentException with a message shown to the user, rather than returning null.
            if (splitted.Length != 3)
            {
                throw new ArgumentException("N° TICKET INCORRECT");
            }
            // As in the note version, an empty first part makes Substring throw.
            string terminalNumber = splitted[0].Substring(1, splitted[0].Length - 1).PadLeft(2, '0');
            string shiftNumber = splitted[1].PadLeft(2, '0');
            string ticketAsInt = splitted[2].PadLeft(7, '0');

            string check = string.Empty;
            return string.Format("{0}{1}{2}{3}{4}", "6", terminalNumber, shiftNumber, ticketAsInt, check);
        }

        /// <summary>
        /// Reads a 13-character code starting with "6" using the same positions as
        /// ParseNoteBarCode, and returns "T" + terminal-shift-ticket. Example: "6051200003457"
        /// gives "T5-12-345". Wrong length or a wrong leading digit returns null.
        /// </summary>
        public static string ParseReceiptBarCode(string barcode)
        {
            string prefix = null;
            if (string.IsNullOrEmpty(barcode))
            {
                return prefix;
            };
            if (barcode.Length != 13)
            {
                return prefix;
            }
            if (barcode.Substring(0, 1) != "6")
            {
                return prefix;
            }
            // Leading zeros are stripped per field, and an all-zero field becomes empty.
            string terminalNumber = barcode.Substring(1, 2).TrimStart('0');
            string shiftNumber = barcode.Substring(3, 2).TrimStart('0');
            string ticketAsInt = barcode.Substring(5, 7).TrimStart('0');
            prefix = String.Format("{0}{1}-{2}-{3}", "T", terminalNumber, shiftNumber, ticketAsInt);
            return prefix;
        }

        public string Group
        {
            get
            {
                return _Group;
            }
            set
            {
                // Returning early on an equal value avoids raising a notification for a no-op
                // assignment. Most setters below use the same guard.
                if (_Group == value) return;
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }

        public static string GetSalesOrderAltId(SalesOrder salesOrder)
        {
            // Delegates to the overload with this order's CreateDate and Name. salesOrder must not
            // be null.
            return GetSalesOrderAltId(salesOrder.CreateDate, salesOrder.Name);
        }

        /// <summary>
        /// Produces "yyMMddHHmmss-NNN": a 12-digit timestamp of createDateTime, a dash, then the
        /// last three characters of name left-padded with zeros. A null or empty name gives "000",
        /// "7" gives "007" and "12345" gives "345".
        /// </summary>
        public static string GetSalesOrderAltId(DateTime createDateTime, string name)
        {
            string lastThree = "";
            if (string.IsNullOrEmpty(name))
            {
                lastThree = "000";
            }
            else
            {
                lastThree = name.PadLeft(3, '0');
                if (lastThree.Length > 3)
                {
                    // Only the rightmost three characters are kept, so two names that share them
                    // and were created in the same second yield the same id.
                    lastThree = lastThree.Substring(lastThree.Length - 3, 3);
                }
            }
            return string.Format("{0:yyMMddHHmmss}-{1}", createDateTime, lastThree);
        }

        /**
         * Gets if the SalesOrder status is Canceled.
         */
        public bool HasCanceledStatus
        {
            get
            {
                return this.Status == ESalesStatus.Canceled;
            }
        }

        /**
         * Gets if the closed date is not empty.
         */
        public bool HasClosedDate
        {
            get
            {
                return this.ClosedDate.HasValue;
            }
        }

        /**
         * Gets if the SalesOrder status is Closed.
         */
        public bool HasClosedStatus
        {
            get
            {
                return this.Status == ESalesStatus.Closed;
            }
        }

        /**
         * Gets if the SalesOrder is paid.
         */
        public bool IsPaid
        {
            get
            {
                return this.CashInStatus == ECashInStatus.Paid;
            }
        }

        /**
         * Gets if the SalesOrder is unpaid.
         */
        public bool IsNotPaid
        {
            get
            {
                return this.CashInStatus == ECashInStatus.NotPaid;
            }
        }

        /**
         * Gets if the SalesOrder is archived.
         */
        public bool IsCashInStatusArchived
        {
            get
            {
                // True for Paid, ToCashIn and Archived alike, so orders that are merely paid or
                // awaiting cash-in also count. Every other cash-in status gives false.
                return this.CashInStatus == ECashInStatus.Paid || this.CashInStatus == ECashInStatus.ToCashIn || this.CashInStatus == ECashInStatus.Archived;
            }
        }

        /**
         * Gets if the SalesOrder document type is "Commande fournisseur".
         */
        public bool IsSupplierOrderDocumentType
        {
            get
            {
                // Exact, case-sensitive comparison; null or any other spelling gives false.
                return this.DocumentType == "Commande fournisseur";
            }
        }

        /// <summary>
        /// Gets the UserLogin informations.
        /// </summary>
        public string CreateEditUserLogin
        {
            get
            {
                // Joins creator and editor with a dash only when an editor login exists and
                // differs: "u1" and "u2" give "u1-u2". The same login or a null editor gives the
                // creator alone, which may itself be null.
                if (EditUserLogin != null && CreateUserLogin != EditUserLogin)
                {
                    return CreateUserLogin + "-" + EditUserLogin;
                }
                return CreateUserLogin;
            }
        }

        public string CreateCloseUserLogin
        {
            get
            {
                // Same rule as CreateEditUserLogin, using the closing user in place of the editor.
                if (ClosedUserLogin != null && CreateUserLogin != ClosedUserLogin)
                {
                    return CreateUserLogin + "-" + ClosedUserLogin;
                }
                return CreateUserLogin;
            }
        }

        public string TotalPerGuestString
        {
            get
            {
                // A zero count is skipped to avoid dividing by zero, and null returns null.
                // Negative counts pass and give a negative share. The share is TotalDue divided by
                // the count (TotalDue 50 with 4 guests gives 12.5) before
                // SystemConfig.FormatAmount formats it.
                if (GuestCount.HasValue && GuestCount.Value != 0)
                {
                    return string.Format("PAR COUVERT : {0}", SystemConfig.FormatAmount(TotalDue / GuestCount.Value));
                }
                return null;
            }
        }

        public decimal TotalMonneyBack
        {
            get 
            {
                // Change owed to the customer: positive when overpaid, negative when underpaid.
                // Received 20 against 17.50 due gives 2.50. It returns the same value as
                // TotalExcessPayment.
                return TotalPaymentReceived - TotalDueWithTax;
            }
        }

        public bool IsBillIssued
        {
            get
            {
                // Either a printed bill or the HasBill flag is enough.
                return IsBillPrinted || HasBill;
            }
        }

        public bool CanIssueBill
        {
            get
            {
                // A bill may be issued exactly when IssueBillRefusal finds no reason to refuse.
                return IssueBillRefusal == null;
            }
        }

        public string IssueBillRefusal
        {
            get
            {
                // Checks run in a fixed order and the first match wins, so a canceled ticket
                // reports cancellation even if it is also lost or unpaid. Null comes back only for
                // a ticket that is not canceled, not lost, not an account transaction, whose
                // DocumentType is empty or "Ticket" and whose CashInStatus is Paid.
                if (CanceledDate.HasValue)
                {
                    return "CE TICKET EST ANNULÉ : PAS DE FACTURE.";
                }
                if (IsLost)
                {
                    return "CE TICKET EST UNE PERTE : PAS DE FACTURE.";
                }
                if (IsCustomerAccountTransaction)
                {
                    return "CETTE OPÉRATION DE COMPTE CLIENT N'EST PAS UNE VENTE : PAS DE FACTURE.";
                }
                // A null or empty DocumentType is treated as a sales ticket and passes this check.
                if (!string.IsNullOrEmpty(DocumentType) && DocumentType != "Ticket")
                {
                    return "SEUL UN TICKET DE VENTE SE FACTURE.";
                }
                // ToBill is tested before the general not-paid check so that it gets its own
                // message, which points billing to the monthly invoice made from the customer
                // record.
                if (CashInStatus == ECashInStatus.ToBill)
                {
                    return "CE TICKET EST À FACTURER : IL PARTIRA SUR LA FACTURE DU MOIS. FACTURER DEPUIS LA FICHE CLIENT.";
                }
                if (CashInStatus != ECashInStatus.Paid)
                {
                    return "CE TICKET N'EST PAS RÉGLÉ : LA FACTURE SE FAIT UNE FOIS LE TICKET PAYÉ.";
                }
                return null;
            }
        }

        public decimal TotalExcessPayment
        {
            get
            {
                // Identical to TotalMonneyBack: payments received minus TotalDueWithTax.
                return TotalPaymentReceived - TotalDueWithTax;
            }
        }

        public decimal TotalRemainDue
        {
            get
            {
                // Opposite sign of TotalExcessPayment: 17.50 due with 10 received gives 7.50, and
                // it turns negative once the order is overpaid.
                return TotalDueWithTax - TotalPaymentReceived;
            }
        }

        public decimal TotalSalesOrderDetailDiscount
        {
            get
            {
                // Returns TotalDiscount unchanged; nothing is summed over detail lines here.
                return TotalDiscount;
            }
        }

        public DateTime? StatusDate
        {
            get
            {
                // Each lifecycle status maps to the date stamped at that step. Started falls back
                // to CreateDate when OrderDate is unset. The other listed statuses return null if
                // their own date is unset. Statuses not listed, such as Canceled, return
                // CreateDate.
                if (this.Status == ESalesStatus.Started)
                {
                    return this.OrderDate ?? this.CreateDate;
                }
                else if (this.Status == ESalesStatus.Processing)
                {
                    return this.SendToPreparationDate;
                }
                else if (this.Status == ESalesStatus.PendingPayment)
                {
                    return this.SalesOrderPrintDate;
                }
                else if (this.Status == ESalesStatus.PaymentReceived)
                {
                    return this.PaymentReceivedDate;
                }
                else if (this.Status == ESalesStatus.Closed)
                {
                    return this.ClosedDate;
                }
                else if (this.Status == ESalesStatus.Archived)
                {
                    return this.ArchivedDate;
                }
                return this.CreateDate;
            }
        }

        public string DiscountNameInfo
        {
            get
            {
                // A positive TotalDiscount yields SUPPLEMENT labels, while zero or negative yields
                // REMISE. The P format multiplies by 100 and follows the current culture, so 0.1
                // shows as ten percent with two decimals.
                if (TotalDiscount > 0)
                {
                    if (this.SalesOrderDiscountPercentInfo.HasValue)
                    {
                        return string.Format("SUPPLEMENT {0:P}", SalesOrderDiscountPercentInfo.Value);
                    }
                    else
                    {
                        return string.Format("SUPPLEMENT");
                    }
                }
                if (this.SalesOrderDiscountPercentInfo.HasValue)
                {
                    return string.Format("REMISE {0:P}", SalesOrderDiscountPercentInfo.Value);
                }
                return string.Format("REMISE");
            }
        }

        public string SubTotalString
        {
            get
            {
                // Two fixed decimals with the current culture's separator: 12.5 gives "12.50" or
                // "12,50".
                return string.Format("{0:0.00}", this.SubTotal);
            }
        }

        public string TotalDueString
        {
            get
            {
                return string.Format("{0:0.00}", this.TotalDue);
            }
        }

        public decimal TotalDueWithTax
        {
            get 
            {
                // With IsWoTax, TotalDue is held without tax, so TaxAmount is added: TotalDue 10
                // and TaxAmount 2 give 12. Otherwise TotalDue already is the taxed total.
                // TotalMonneyBack, TotalExcessPayment and TotalRemainDue all compare payments
                // against this value.
                if (this.IsWoTax)
                {
                    return this.TotalDue + this.TaxAmount;
                }
                return this.TotalDue;
            }
        }

        public string TotalDueWithTaxString
        {
            get
            {
                return string.Format("{0:0.00}", this.TotalDueWithTax);
            }
        }

        public string ActualUserLogin
        {
            get
            {
                // The latest actor wins: closer, then editor, then creator. Null-coalescing means
                // an empty string counts as set and stops the chain.
                return this.ClosedUserLogin ?? this.EditUserLogin ?? this.CreateUserLogin;
            }
        }

        public string ActualPosMachineName
        {
            get
            {
                // Same precedence as ActualUserLogin: closing machine, then editing machine, then
                // creating machine.
                return this.ClosedPosMachineName ?? this.EditPosMachineName ?? this.CreatePosMachineName;
            }
        }

        public DateTime ActualDate
        {
            get
            {
                // Close date once the order is closed, otherwise the creation date.
                return this.ClosedDate ?? this.CreateDate;
            }
        }

        public string ActualNumber
        {
            get
            {
                return GetActualNumber();
            }
        }

        public string GetActualNumber()
        {
            // Returns the first non-empty of receipt number, sales order number and account
            // transaction number. Otherwise it falls back to Name, which may be null or empty.
            if (!string.IsNullOrEmpty(this.ReceiptNumber))
            {
                return this.ReceiptNumber;
            }
            if (!string.IsNullOrEmpty(this.SalesOrderNumber))
            {
                return this.SalesOrderNumber;
            }
            if (!string.IsNullOrEmpty(this.CustomerAccountTransactionNumber))
            {
                return this.CustomerAccountTransactionNumber;
            }
            return this.Name;
        }

        public string DisplayName
        {
            get
            {
                // Grouped orders ("Regroupement") show the prefix alone, with null turned into an
                // empty string. Other orders concatenate prefix and Name, and a null part
                // concatenates as empty.
                if (this.SalesOrderType == "Regroupement")
                {
                    return this.PrefixName ?? "";
                }
                return this.PrefixName + this.Name;
            }
        }

        public string PrefixName
        {
            get
            {
                return GetPrefixName(this.SalesOrderType, this.SalesTypeCode, this.SalesTypeName);
            }
        }

        /// <summary>
        /// Récupère le nom préfixé.
        /// </summary>
        /// <param name="salesOrderType">Type de l'objet SalesOrder</param>
        /// <param name="salesTypeCode">Code du type de vente</param>
        /// <returns>Le nom préfixé</returns>
        public static string GetPrefixName(string salesOrderType, string salesTypeCode, string salesTypeName)
        {
            // Under the V8_C5 profile, "Regroupement" gives "FACTURE " and anything else gives the
            // type name plus a space, even when the type name is null. Other profiles try the type
            // name first, then "Regroupement", then a fixed short label per code. Unknown codes
            // (including "LIM") and null codes give an empty prefix. Each label ends with a space
            // so that DisplayName reads as prefix then name.
            if (BusinessContext.Current.BusinessProfil == EBusinessProfil.V8_C5)
            {
                if (salesOrderType == "Regroupement")
                {
                    return "FACTURE ";
                }
                // With a null salesTypeName this still returns a single space.
                return salesTypeName + " ";
            }
            if (!string.IsNullOrEmpty(salesTypeName))
            {
                return salesTypeName + " ";
            }
            if (salesOrderType == "Regroupement")
            {
                return "FACTURE ";
            }
            if (salesTypeCode == "SP")
            {
                return "Table ";
            }
            if (salesTypeCode == "EMP")
            {
                return "EMP ";
            }
            if (salesTypeCode == "BAR")
            {
                return "BAR ";
            }
            if (salesTypeCode == "LIV")
            {
                return "LIV ";
            }
            if (salesTypeCode == "DIR")
            {
                return "CMD ";
            }
            if (salesTypeCode == "TER")
            {
                return "TER ";
            }
            if (salesTypeCode == "WEB")
            {
                return "WEB ";
            }
            return "";
        }

        public string DisplayOrderableName
        {
            get
            {
                // Same prefix as DisplayName, followed by the zero-padded OrderableName.
                return this.PrefixName + this.OrderableName;
            }
        }

        public string OrderableName
        {
            get
            {
                // Left-pads Name with zeros to ten characters so names of different lengths line
                // up, e.g. "5-12" gives "0000005-12". Longer names are unchanged, and a null Name
                // throws NullReferenceException.
                return this.Name.PadLeft(10, '0'); // PadLeft(10) : for '00-00(3)' 
            }
        }

        public string DisplayNameReceiptNumber
        {
            get
            {
                // A whitespace-only receipt number counts as absent; otherwise the result is "name
                // (receipt)".
                if (string.IsNullOrWhiteSpace(this.ReceiptNumber))
                {
                    return this.DisplayName;
                }
                return string.Format("{0} ({1})", this.DisplayName, this.ReceiptNumber);
            }
        }

        public string NameGuestCountString
        {
            get
            {
                // Only a positive count is appended, e.g. "Table 4 / 3 Cv". Zero, negative or null
                // counts leave DisplayName alone.
                if (GuestCount.HasValue && GuestCount.Value > 0)
                {
                    return string.Format("{0} / {1} Cv", DisplayName, GuestCount.Value);
                }
                return this.DisplayName;
            }
        }

        public bool IsCanceledByNegative
        {
            get
            {
                // True when this order is itself negative, has spawned a negative order, or
                // carries a CanceledDate.
                return this.IsNegativeSalesOrder || this.IsNegativeSalesOrderCreated || this.CanceledDate.HasValue;
            }
        }

        public DateTime? CurrentDate
        {
            get
            {
                // The planned time wins over the send time here. KitchenDisplayDate uses the
                // reverse order, so the two differ only when both dates are set.
                return this.PlanificationDate ?? this.SendToPreparationDate;
            }
        }

        public DateTime? KitchenDisplayDate
        {
            get
            {
                return this.SendToPreparationDate ?? this.PlanificationDate;
            }
        }

        public bool IsAsap
        {
            get
            {
                // Sent to preparation with no planned time.
                return this.SendToPreparationDate.HasValue && !this.PlanificationDate.HasValue;
            }
        }

        public SalesOrder Self
        {
            get
            {
                // Exposes the instance itself. The OverallSalesOrderSendStatus setter notifies
                // "Self", so bindings to the whole object are refreshed when that status changes.
                return this;
            }
        }

        public bool IsDone
        {
            get
            {
                // True only when the send status equals 5.
                return this.OverallSalesOrderSendStatus == 5;
            }
        }

        public string DisplayGuestCount
        {
            get
            {
                if (GuestCount.HasValue && GuestCount.Value != 0)
                {
                    // Any non-zero count is shown, with "s" added when the absolute value exceeds
                    // 1: 1 gives "/ 1 Cv", 3 gives "/ 3 Cvs", -2 gives "/ -2 Cvs". Null or zero
                    // gives an empty string.
                    return string.Format("/ {0} Cv{1}", GuestCount.Value, (Math.Abs(GuestCount.Value) > 1) ? "s" : "");
                }
                return string.Empty;
            }
        }

        public string DisplayPaymentDetails
        {
            get
            {
                // Precedence is canceled, then lost, then the sale-on-account label. That label
                // applies only when PaymentDetails is empty, the flag is set and no bill was
                // issued. Otherwise the raw PaymentDetails is returned, possibly null.
                if (this.CanceledDate.HasValue)
                {
                    return string.Format("ANNULE : {0}", AdditionalInfo);
                }
                if (this.IsLost)
                {
                    return string.Format("PERTE : {0}", AdditionalInfo);
                }
                if (string.IsNullOrEmpty(this.PaymentDetails) && this.IsSaleOnAccountWithoutPayment && !this.IsBillIssued)
                {
                    return SaleOnAccountPaymentLabel;
                }
                return this.PaymentDetails;
            }
        }

        public bool IsSaleOnAccountWithoutPayment
        {
            get
            {
                // Bit test on xFlags: true when every bit of that flag value is set, whatever the
                // other bits hold.
                return (xFlags & (int)ESalesOrderFlags.IsSaleOnAccountWithoutPayment) == (int)ESalesOrderFlags.IsSaleOnAccountWithoutPayment;
            }
        }

        ///Returns true if this.Name Represent a default Dir.
        public bool IsDefaultDirName
        {
            get
            {
                // Name must split on dashes into exactly two integer parts: "12-3" gives true,
                // while "12-3-4", "T12-3" or "12" give false. A null Name throws.
                string[] splited = this.Name.Split('-');

                if (splited.Length == 2)
                {
                    int terminal = 0;
                    int shiftId = 0;
                    if (int.TryParse(splited[0], out terminal) && int.TryParse(splited[1], out shiftId))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private ObservableCollection<object> _SalesOrderDetails;

        public ObservableCollection<object> SalesOrderDetails
        {
            get
            {
                return _SalesOrderDetails;
            }
            set
            {
                // No equality guard here, so assigning the same collection still notifies. Items
                // added or removed inside the collection are reported by the collection itself,
                // not by this property.
                _SalesOrderDetails = value;
                NotifyPropertyChanged("SalesOrderDetails");
            }
        }

        /// <summary>
        /// La commande possède des articles à envoyer en préparation
        /// </summary>
        public bool HasItemToSend
        {
            get
            {
                // Any one condition suffices: a non-zero count still to send, no detail lines yet,
                // or an overall send status of 0. The counts are doubles compared exactly with
                // zero.
                return this.SalesOrderDetailCountToSend != 0 || this.SalesOrderDetailCount == 0 || this.OverallSalesOrderSendStatus == 0;
            }
        }

        public bool IsProofCreated
        {
            get
            {
                // A proof counts as created once ProofNumber is non-empty.
                return !string.IsNullOrEmpty(this.ProofNumber);
            }
        }

        public bool IsEditable
        {
            get
            {
                // Editing is blocked by the cancelled flag, a CanceledDate, the lost flag or an
                // existing negative order; otherwise the order is editable.
                return this.IsCancelled || this.CanceledDate.HasValue || this.IsLost || this.IsNegativeSalesOrderCreated ? false : true;
            }
        }

        public string DisplaySourceOrigin
        {
            get
            {
                // An empty source is shown as "Caisse". IsLocalOrigin and IsPlatformOrigin use the
                // same emptiness test, so exactly one of them is true.
                return string.IsNullOrEmpty(this.SourceOrigin) ? "Caisse" : this.SourceOrigin;
            }
        }

        /// <summary>
        /// La commande provient de la Caisse
        /// </summary>
        public bool IsLocalOrigin
        {
            get
            {
                return string.IsNullOrEmpty(this.SourceOrigin);
            }
        }

        /// <summary>
        /// La commande provient d'une plateforme
        /// </summary>
        public bool IsPlatformOrigin
        {
            get
            {
                return !string.IsNullOrEmpty(this.SourceOrigin);
            }
        }

        /// <summary>
        /// La commande provient des Commandes Anticipées - Acompte sur commande
        /// </summary>
        public bool IsAdvanceSalesOrder
        {
            get
            {
                // The raw int is cast to ESalesOrderFlags before being handed to the helper. The
                // cast keeps any bits, including bits the enum does not name.
                return SalesOrderFlagsHelper.IsAdvanceOnOrderSalesOrder((ESalesOrderFlags)xFlags);
            }
        }

        /// <summary>
        /// La commande contient des Commandes Anticipées - Acompte sur commande
        /// </summary>
        public bool ContainsAdvanceSalesOrders
        {
            get
            {
                return SalesOrderFlagsHelper.ContainsAdvanceOnOrderSalesOrders((ESalesOrderFlags)xFlags);
            }
        }

        /// <summary>
        /// La commande contient un pack de cartes cadeaux
        /// </summary>
        public bool ContainsGiftCards
        {
            get
            {
                return SalesOrderFlagsHelper.ContainsGiftCard((ESalesOrderFlags)xFlags);
            }
        }

        /// <summary>
        /// La commande a reçu des chambres du PMS
        /// </summary>
        public bool HasPmsConnection
        {
            get
            {
                return SalesOrderFlagsHelper.Pms((ESalesOrderFlags)xFlags);
            }
        }

        /// <summary>
        /// Récupère la date d'un niveau de production.
        /// </summary>
        /// <param name="level">le niveau de production</param>
        /// <returns>La date d'un niveau de production</returns>
        public DateTime? GetRequestDate(int level)
        {
            // Uses this order's SendToPreparationDate and the offsets stored in RequestLevelDates.
            return GetRequestDate(SendToPreparationDate, RequestLevelDates, level);
        }

        static public string GetRealSourceOrigin(string sourceOrigin, string createUserName)
        {
            // An empty source yields "Caisse". Otherwise createUserName is returned, not
            // sourceOrigin.
            return string.IsNullOrEmpty(sourceOrigin) ? "Caisse" : createUserName;
        }

        /// <summary>
        /// requestLevelDates holds one line per level, each a whole-second offset from the send
        /// date. Level 0 is the send date itself and its line is not read. With send date T and
        /// "0\n300\n\n900": level 1 gives T+300s, level 2 hits an empty line that fails to parse
        /// and gives null, and level 4 is past the list and gives null. Without a send date every
        /// level gives null.
        /// </summary>
        public static DateTime? GetRequestDate(DateTime? sendToPreparationDate, string requestLevelDates, int level)
        {
            if (sendToPreparationDate.HasValue)
            {
                if (level == 0)
                {
                    return sendToPreparationDate;
                }
                if (!string.IsNullOrEmpty(requestLevelDates))
                {
                    var dates = requestLevelDates.Split('\n');

                    // Guards the upper bound only, so level must not be negative.
                    if (dates.Length > level)
                    {
                        int offset = 0;
                        if (int.TryParse(dates[level], out offset))
                        {
                            return sendToPreparationDate.Value.AddSeconds(offset);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the offset list with the given level's line filled in, or null when there is no
        /// send date. Existing lines are kept and the list is padded with empty lines up to level.
        /// A line is written only if it is empty, so the first request time recorded for a level
        /// sticks and later calls leave it unchanged. The input string is not changed; callers must
        /// store the result, e.g. into RequestLevelDates.
        /// </summary>
        public static string ComputeRequestLevelDates(DateTime? sendToPreparationDate, string requestLevelDates, int level, DateTime requestDate)
        {
            if (sendToPreparationDate.HasValue)
            {
                List<string> list = new List<string>();

                if (!string.IsNullOrEmpty(requestLevelDates))
                {
                    var dates = requestLevelDates.Split('\n');

                    if (dates.Length > 0)
                    {
                        list.AddRange(dates);
                    }
                }

                // The int cast truncates toward zero, so a request 125.7 s after the send date
                // stores "125". A request before the send date stores a negative offset.
                int offset = (int)(requestDate - sendToPreparationDate.Value).TotalSeconds;

                if (list.Count <= level)
                {
                    do
                    {
                        list.Add(string.Empty);
                    }
                    while (list.Count <= level);
                }

                if (string.IsNullOrEmpty(list[level]))
                {
                    list[level] = offset.ToString();
                }

                // Joined with '\n', the same separator GetRequestDate splits on.
                return string.Join("\n", list.ToArray());
            }
            return null;
        }

        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public int? ArchiveYear { get; set; }

        [DataMember]
        public int? ArchiveMonth { get; set; }

        [DataMember]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged("Name");
                // DisplayName is notified because it depends on Name. Among the other name-derived
                // properties, none is notified here.
                NotifyPropertyChanged("DisplayName");
            }
        }

        [DataMember]
        public string AdditionalInfo
        {
            get
            {
                return _AdditionalInfo;
            }
            set
            {
                if (_AdditionalInfo == value) return;
                _AdditionalInfo = value;
                NotifyPropertyChanged("AdditionalInfo");
            }
        }

        public decimal SubtotalTR
        {
            get
            {
                return _SubtotalTR;
            }
            set
            {
                if (_SubtotalTR == value) return;
                _SubtotalTR = value;
                NotifyPropertyChanged("SubtotalTR");
            }
        }

        [DataMember]
        public string Information
        {
            get
            {
                return _Information;
            }
            set
            {
                if (_Information == value) return;
                _Information = value;
                NotifyPropertyChanged("Information");
            }
        }

        public string InformationAndCustomerComment
        {
            get
            {
                string text = string.Empty;
                // Information comes first, then a newline and CustomerComment. A comment with no
                // Information still starts with that newline. Whitespace-only parts are skipped,
                // and if both are absent the result is an empty string.
                if (!string.IsNullOrWhiteSpace(Information))
                {
                    text += Information;
                }
                if (!string.IsNullOrWhiteSpace(CustomerComment))
                {
                    text += Environment.NewLine;
                    text += CustomerComment;
                }
                return text;
            }
        }

        [DataMember]
        public string CashInCashDrawerCode { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public int DayPart { get; set; }

        [DataMember]
        public string PaymentDetails
        {
            get
            {
                return _PaymentDetails;
            }
            set
            {
                if (_PaymentDetails == value) return;
                _PaymentDetails = value;
                NotifyPropertyChanged("PaymentDetails");
            }
        }

        [DataMember]
        public string DataOrigin
        {
            get
            {
                return _DataOrigin;
            }
            set
            {
                if (_DataOrigin == value) return;
                _DataOrigin = value;
                NotifyPropertyChanged("DataOrigin");
            }
        }

        [DataMember]
        public string SalesOrderNumber
        {
            get
            {
                return _SalesOrderNumber;
            }
            set
            {
                if (_SalesOrderNumber == value) return;
                _SalesOrderNumber = value;
                NotifyPropertyChanged("SalesOrderNumber");
            }
        }

        [DataMember]
        public string QuotationNumber
        {
            get
            {
                return _QuotationNumber;
            }
            set
            {
                if (_QuotationNumber == value) return;
                _QuotationNumber = value;
                NotifyPropertyChanged("QuotationNumber");
            }
        }

        [DataMember]
        public DateTime? QuotationDate { get; set; }

        [DataMember]
        public int? QuotationDurationInDays { get; set; }

        [DataMember]
        public string ReceiptNumber
        {
            get
            {
                return _ReceiptNumber;
            }
            set
            {
                if (_ReceiptNumber == value) return;
                _ReceiptNumber = value;
                NotifyPropertyChanged("ReceiptNumber");
            }
        }

        [DataMember]
        public string ProofNumber
        {
            get
            {
                return _ProofNumber;
            }
            set
            {
                if (_ProofNumber == value) return;
                _ProofNumber = value;
                NotifyPropertyChanged("ProofNumber");
            }
        }

        [DataMember]
        public string ReportNumber
        {
            get
            {
                return _ReportNumber;
            }
            set
            {
                if (_ReportNumber == value) return;
                _ReportNumber = value;
                NotifyPropertyChanged("ReportNumber");
            }
        }

        [DataMember]
        public string PM_ReportNumber
        {
            get
            {
                return _PM_ReportNumber;
            }
            set
            {
                if (_PM_ReportNumber == value) return;
                _PM_ReportNumber = value;
                NotifyPropertyChanged("PM_ReportNumber");
            }
        }

        [DataMember]
        public string PU_ReportNumber
        {
            get
            {
                return _PU_ReportNumber;
            }
            set
            {
                if (_PU_ReportNumber == value) return;
                _PU_ReportNumber = value;
                NotifyPropertyChanged("PU_ReportNumber");
            }
        }

        /// <summary>
        /// IsBillPrinted or HasBill alone makes IsBillIssued true, which suppresses the
        /// sale-on-account label.
        /// </summary>
        [DataMember]
        public bool IsBillPrinted { get; set; }

        [DataMember]
        public bool HasBill { get; set; }

        [DataMember]
        public int? BillEInvoiceStatus { get; set; }

        [DataMember]
        public string FiscalPosMachineName { get; set; }

        [DataMember]
        public string CustomerSiren { get; set; }

        [DataMember]
        public int? TransmissionChannel { get; set; }

        [DataMember]
        public ESalesStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                if (_Status == value) return;
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }

        public int StatusValue
        {
            get
            {
                return (int)Status;
            }
            set
            {
                // The cast does not check the range, so any int is accepted. The value goes
                // through the Status setter, which raises the notification.
                Status = (ESalesStatus)value;
            }
        }

        [DataMember]
        public int? GuestCount
        {
            get
            {
                return _GuestCount;
            }
            set
            {
                if (_GuestCount == value) return;
                _GuestCount = value;
                NotifyPropertyChanged("GuestCount");
            }
        }

        [DataMember]
        public DateTime? OrderDate
        {
            get
            {
                return _OrderDate;
            }
            set
            {
                if (_OrderDate == value) return;
                _OrderDate = value;
                NotifyPropertyChanged("OrderDate");
            }
        }

        public bool IsSalesOrderValidated
        {
            get
            {
                // The order counts as validated once OrderDate is stamped, unless it is a customer
                // account transaction.
                return OrderDate.HasValue && !IsCustomerAccountTransaction;
            }
        }

        /// <summary>
        /// Raw bit flags read as ESalesOrderFlags by the Is/Contains properties. This is an
        /// auto-property, so changing it notifies none of them.
        /// </summary>
        [DataMember]
        public int xFlags { get; set; }

        [DataMember]
        public int OrderStatus { get; set; }

        [DataMember]
        public DateTime? ReservedDate
        {
            get
            {
                return _ReservedDate;
            }
            set
            {
                if (_ReservedDate == value) return;
                _ReservedDate = value;
                NotifyPropertyChanged("ReservedDate");
            }
        }

        [DataMember]
        public int? ReservationDuration
        {
            get
            {
                return _ReservationDuration;
            }
            set
            {
                if (_ReservationDuration == value) return;
                _ReservationDuration = value;
                NotifyPropertyChanged("ReservationDuration");
            }
        }

        [DataMember]
        public string ReservationNumber
        {
            get
            {
                return _ReservationNumber;
            }
            set
            {
                if (_ReservationNumber == value) return;
                _ReservationNumber = value;
                NotifyPropertyChanged("ReservationNumber");
            }
        }

        [DataMember]
        public string ReservationComment
        {
            get
            {
                return _ReservationComment;
            }
            set
            {
                if (_ReservationComment == value) return;
                _ReservationComment = value;
                NotifyPropertyChanged("ReservationComment");
            }
        }

        [DataMember]
        public DateTime? PlanificationDate
        {
            get
            {
                return _PlanificationDate;
            }
            set
            {
                if (_PlanificationDate == value) return;
                _PlanificationDate = value;
                NotifyPropertyChanged("PlanificationDate");
                // PlanificationTimeFormatted is derived from this date, so it is notified too.
                NotifyPropertyChanged("PlanificationTimeFormatted");
            }
        }

        public string PlanificationTimeFormatted
        {
            get
            {
                if (PlanificationDate.HasValue)
                {
                    // 24-hour time with a literal H between hours and minutes: 19:05 gives
                    // "19H05". An unset date gives an empty string.
                    return PlanificationDate.Value.ToString("HH'H'mm");
                }
                return "";
            }
        }

        [DataMember]
        public int OverallSalesOrderSendStatus
        {
            get
            {
                return _OverallSalesOrderSendStatus;
            }
            set
            {
                if (_OverallSalesOrderSendStatus == value) return;
                _OverallSalesOrderSendStatus = value;
                NotifyPropertyChanged("OverallSalesOrderSendStatus");
                NotifyPropertyChanged("Self");
            }
        }

        [DataMember]
        public int CurrentLevelToSend { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null array is left out of the serialized output instead
        /// of being written as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int[] PresentLevels { get; set; }

        public string LastRequesteLevelToString
        {
            get
            {
                return SemanticLevelRules.ShortName(CurrentLevelToSend, PresentLevels);
            }
        }

        [DataMember]
        public int CurrentLevelSendStatus { get; set; }

        [DataMember]
        public int? NextLevelToSend { get; set; }

        [DataMember]
        public DateTime? ShippedDate { get; set; }

        [DataMember]
        public DateTime? SendToPreparationDate
        {
            get
            {
                return _SendToPreparationDate;
            }
            set
            {
                if (_SendToPreparationDate == value) return;
                _SendToPreparationDate = value;
                NotifyPropertyChanged("SendToPreparationDate");
            }
        }

        [DataMember]
        public DateTime? SalesOrderPrintDate
        {
            get
            {
                return _SalesOrderPrintDate;
            }
            set
            {
                if (_SalesOrderPrintDate == value) return;
                _SalesOrderPrintDate = value;
                NotifyPropertyChanged("SalesOrderPrintDate");
            }
        }

        [DataMember]
        public DateTime? ClosedDate
        {
            get
            {
                return _ClosedDate;
            }
            set
            {
                if (_ClosedDate == value) return;
                _ClosedDate = value;
                NotifyPropertyChanged("ClosedDate");
            }
        }

        [DataMember]
        public DateTime? ArchivedDate
        {
            get
            {
                return _ArchivedDate;
            }
            set
            {
                if (_ArchivedDate == value) return;
                _ArchivedDate = value;
                NotifyPropertyChanged("ArchivedDate");
            }
        }

        [DataMember]
        public DateTime? PaymentReceivedDate
        {
            get
            {
                return _PaymentReceivedDate;
            }
            set
            {
                if (_PaymentReceivedDate == value) return;
                _PaymentReceivedDate = value;
                NotifyPropertyChanged("PaymentReceivedDate");
            }
        }

        [DataMember]
        public decimal SubTotal
        {
            get
            {
                return _SubTotal;
            }
            set
            {
                if (_SubTotal == value) return;
                _SubTotal = value;
                NotifyPropertyChanged("SubTotal");
            }
        }

        [DataMember]
        public double? SalesOrderDiscountPercentInfo
        {
            get
            {
                return _SalesOrderDiscountPercentInfo;
            }
            set
            {
                if (_SalesOrderDiscountPercentInfo == value) return;
                _SalesOrderDiscountPercentInfo = value;
                NotifyPropertyChanged("SalesOrderDiscountPercentInfo");
            }
        }

        [DataMember]
        public decimal TotalDiscount
        {
            get
            {
                return _TotalDiscount;
            }
            set
            {
                if (_TotalDiscount == value) return;
                _TotalDiscount = value;
                NotifyPropertyChanged("TotalDiscount");
            }
        }

        [DataMember]
        public decimal TaxAmount
        {
            get
            {
                return _TaxAmount;
            }
            set
            {
                if (_TaxAmount == value) return;
                _TaxAmount = value;
                NotifyPropertyChanged("TaxAmount");
            }
        }

        [DataMember]
        public decimal TotalDue
        {
            get
            {
                return _TotalDue;
            }
            set
            {
                if (_TotalDue == value) return;
                _TotalDue = value;
                NotifyPropertyChanged("TotalDue");
                // TotalRemainDue depends on TotalDue through TotalDueWithTax, so it is notified as
                // well.
                NotifyPropertyChanged("TotalRemainDue");
            }
        }

        [DataMember]
        public decimal TotalDueWoTax
        {
            get
            {
                return _TotalDueWoTax;
            }
            set
            {
                if (_TotalDueWoTax == value) return;
                _TotalDueWoTax = value;
                NotifyPropertyChanged("TotalDueWoTax");
            }
        }

        [DataMember]
        public decimal? TotalGiftCard
        {
            get
            {
                return _TotalGiftCard;
            }
            set
            {
                if (_TotalGiftCard == value) return;
                _TotalGiftCard = value;
                NotifyPropertyChanged("TotalGiftCard");
            }
        }

        [DataMember]
        public decimal? TotalOffSale
        {
            get
            {
                return _TotalOffSale;
            }
            set
            {
                if (_TotalOffSale == value) return;
                _TotalOffSale = value;
                NotifyPropertyChanged("TotalOffSale");
            }
        }

        /// <summary>
        /// Plain auto-property without notification; StatusDate, ActualDate, GetSalesOrderAltId and
        /// CustomerOrderNumber read it.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public DateTime ModifiedDate { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public string CreateUserLogin
        {
            get
            {
                return _CreateUserLogin;
            }
            set
            {
                if (_CreateUserLogin == value) return;
                _CreateUserLogin = value;
                NotifyPropertyChanged("CreateUserLogin");
            }
        }

        [DataMember]
        public string ClosedUserLogin
        {
            get
            {
                return _ClosedUserLogin;
            }
            set
            {
                if (_ClosedUserLogin == value) return;
                _ClosedUserLogin = value;
                NotifyPropertyChanged("ClosedUserLogin");
            }
        }

        [DataMember]
        public string ClosedPosMachineName
        {
            get
            {
                return _ClosedPosMachineName;
            }
            set
            {
                if (_ClosedPosMachineName == value) return;
                _ClosedPosMachineName = value;
                NotifyPropertyChanged("ClosedPosMachineName");
            }
        }

        [DataMember]
        public string CreatePosMachineName
        {
            get
            {
                return _CreatePosMachineName;
            }
            set
            {
                if (_CreatePosMachineName == value) return;
                _CreatePosMachineName = value;
                NotifyPropertyChanged("CreatePosMachineName");
            }
        }

        [DataMember]
        public string CustomerLogin
        {
            get
            {
                return _CustomerLogin;
            }
            set
            {
                if (_CustomerLogin == value) return;
                _CustomerLogin = value;
                NotifyPropertyChanged("CustomerLogin");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string CustomerName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal? ListDeposits { get; set; }

        [DataMember]
        public string CustomerPhone
        {
            get
            {
                return _CustomerPhone;
            }
            set
            {
                if (_CustomerPhone == value) return;
                _CustomerPhone = value;
                NotifyPropertyChanged("CustomerPhone");
            }
        }

        [DataMember]
        public string CustomerMobile
        {
            get
            {
                return _CustomerMobile;
            }
            set
            {
                if (_CustomerMobile == value) return;
                _CustomerMobile = value;
                NotifyPropertyChanged("CustomerMobile");
            }
        }

        public string CustomerLoginInformation
        {
            get
            {
                // Both present gives "login-information"; otherwise whichever one is non-empty;
                // null when both are missing.
                if (!string.IsNullOrEmpty(CustomerLogin) && !string.IsNullOrEmpty(Information))
                {
                    return CustomerLogin + "-" + Information;
                }
                if (!string.IsNullOrEmpty(CustomerLogin))
                {
                    return CustomerLogin;
                }
                if (!string.IsNullOrEmpty(Information))
                {
                    return Information;
                }
                return null;
            }
        }

        public static string GetCustomerOrInformation(string customerName, string information)
        {
            // Whitespace-only values count as absent. The customer name is returned as given,
            // while the information is trimmed.
            if (!string.IsNullOrWhiteSpace(customerName))
            {
                return customerName;
            }
            if (!string.IsNullOrWhiteSpace(information))
            {
                return information.Trim();
            }
            return null;
        }

        [DataMember]
        public Guid? SalesLocationItemId
        {
            get
            {
                return _SalesLocationItemId;
            }
            set
            {
                if (_SalesLocationItemId == value) return;
                _SalesLocationItemId = value;
                NotifyPropertyChanged("SalesLocationItemId");
            }
        }

        [DataMember]
        public DateTime? BeginEditDate { get; set; }

        [DataMember]
        public string EditPosMachineName
        {
            get
            {
                return _EditPosMachineName;
            }
            set
            {
                if (_EditPosMachineName == value) return;
                _EditPosMachineName = value;
                NotifyPropertyChanged("EditPosMachineName");
            }
        }

        /// <summary>
        /// A value here alone refuses billing, blocks editing, makes IsCanceledByNegative true and
        /// turns the payment details into the canceled label.
        /// </summary>
        [DataMember]
        public DateTime? CanceledDate { get; set; }

        [DataMember]
        public string CustomerAccountTransactionNumber { get; set; }

        [DataMember]
        public bool IsNegativeSalesOrderCreated { get; set; }

        [DataMember]
        public bool IsNegativeSalesOrder { get; set; }

        [DataMember]
        public string EditUserLogin { get; set; }

        [DataMember]
        public int LevelCount { get; set; }

        [DataMember]
        public int OffsetLevel { get; set; }

        [DataMember]
        public int LevelMode { get; set; }

        public bool IsLevelSales
        {
            get
            {
                // Only LevelMode 0 counts as level-based sales.
                return this.LevelMode == 0;
            }
        }

        [DataMember]
        public string SalesTypeName { get; set; }

        [DataMember]
        public string SalesTypeCode { get; set; }

        [DataMember]
        public SalesOrderPayment[] SalesOrderPayments
        {
            get
            {
                return _SalesOrderPayments;
            }
            set
            {
                // No equality guard, so every assignment notifies, even with the same array.
                _SalesOrderPayments = value;
                NotifyPropertyChanged("SalesOrderPayments");
            }
        }

        [DataMember]
        public TaxLine[] TaxLines
        {
            get
            {
                return _TaxLines;
            }
            set
            {
                // The guard compares references: a new array with the same contents still
                // notifies, and changing elements inside the current array does not.
                if (_TaxLines == value) return;
                _TaxLines = value;
                NotifyPropertyChanged("TaxLines");
            }
        }

        [DataMember]
        public decimal TotalPaymentReceived
        {
            get
            {
                return _TotalPaymentReceived;
            }
            set
            {
                if (_TotalPaymentReceived == value) return;
                _TotalPaymentReceived = value;
                NotifyPropertyChanged("TotalPaymentReceived");
                // TotalRemainDue depends on payments received, so it is notified too.
                NotifyPropertyChanged("TotalRemainDue");
            }
        }

        [DataMember]
        public double SalesOrderDetailCount
        {
            get
            {
                return _SalesOrderDetailCount;
            }
            set
            {
                if (_SalesOrderDetailCount == value) return;
                _SalesOrderDetailCount = value;
                NotifyPropertyChanged("SalesOrderDetailCount");
            }
        }

        [DataMember]
        public bool IsProductGuestCount { get; set; }

        [DataMember]
        public double SalesOrderDetailCountToSend
        {
            get
            {
                return _SalesOrderDetailCountToSend;
            }
            set
            {
                if (_SalesOrderDetailCountToSend == value) return;
                _SalesOrderDetailCountToSend = value;
                NotifyPropertyChanged("SalesOrderDetailCountToSend");
            }
        }

        /// <summary>
        /// Within this class only IsEditable reads this flag; billing refusal and the payment
        /// display look at CanceledDate instead.
        /// </summary>
        [DataMember]
        public bool IsCancelled { get; set; }

        [DataMember]
        public bool IsLost { get; set; }

        /// <summary>
        /// Auto-property: neither this nor CashInStatusValue raises a notification when the cash-in
        /// status changes.
        /// </summary>
        [DataMember]
        public ECashInStatus CashInStatus { get; set; }

        public int CashInStatusValue
        {
            get
            {
                return (int)CashInStatus;
            }
            set
            {
                // The cast does not check the range, so any int becomes a CashInStatus value.
                CashInStatus = (ECashInStatus)value;
            }
        }

        [DataMember]
        public bool IsOffline { get; set; }

        [DataMember]
        public string BusinessEntityBrimeraCode { get; set; }

        /// <summary>
        /// Decides whether TotalDueWithTax adds TaxAmount to TotalDue.
        /// </summary>
        [DataMember]
        public bool IsWoTax { get; set; }

        [DataMember]
        public string NegativeReason
        {
            get
            {
                return _NegativeReason;
            }
            set
            {
                if (_NegativeReason == value) return;
                _NegativeReason = value;
                NotifyPropertyChanged("NegativeReason");
            }
        }

        [DataMember]
        public string SoftwareIdentidy { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }

        [DataMember]
        public Guid? BusinessEntityHeaderId { get; set; }

        [DataMember]
        public string AffectedUserLogin { get; set; }

        /// <summary>
        /// "Regroupement" here changes both PrefixName and DisplayName.
        /// </summary>
        [DataMember]
        public string SalesOrderType { get; set; }

        /// <summary>
        /// "Ticket" or empty allows billing, "Panier" enables CartBehavioursFlags, and "Commande
        /// fournisseur" sets IsSupplierOrderDocumentType.
        /// </summary>
        [DataMember]
        public string DocumentType { get; set; }

        [DataMember]
        public int? SalesOrderReceiptPrintCount { get; set; }

        [DataMember]
        public int SalesOrderDetailLineCount { get; set; }

        [DataMember]
        public string DigitalSignature { get; set; }

        [DataMember]
        public bool IsFirstDigitalSignature { get; set; }

        [DataMember]
        public int ShippingStatus { get; set; }

        [DataMember]
        public int UserSalesOrderStatus { get; set; }

        [DataMember]
        public Guid? SalesOrderIdOrigin { get; set; }

        [DataMember]
        public string RefData { get; set; }

        [DataMember]
        public string TaxDetails { get; set; }

        [DataMember]
        public int? ProofPartCount { get; set; }

        [DataMember]
        public bool IsFlushed { get; set; }

        [DataMember]
        public bool IsCustomerAccountTransaction { get; set; }

        [DataMember]
        public int? ExtraI1
        {
            get
            {
                return _ExtraI1;
            }
            set
            {
                if (_ExtraI1 == value) return;
                _ExtraI1 = value;
                NotifyPropertyChanged("ExtraI1");
            }
        }

        [DataMember]
        public int? ExtraI2
        {
            get
            {
                return _ExtraI2;
            }
            set
            {
                if (_ExtraI2 == value) return;
                _ExtraI2 = value;
                NotifyPropertyChanged("ExtraI2");
            }
        }

        [DataMember]
        public string ExtraS1
        {
            get
            {
                return _ExtraS1;
            }
            set
            {
                if (_ExtraS1 == value) return;
                _ExtraS1 = value;
                NotifyPropertyChanged("ExtraS1");
            }
        }

        [DataMember]
        public string DiscountName
        {
            get
            {
                return _DiscountName;
            }
            set
            {
                if (_DiscountName == value) return;
                _DiscountName = value;
                NotifyPropertyChanged("DiscountName");
            }
        }

        public string RequestLevelDates
        {
            get
            {
                // Alias over ExtraS1: writes go through the ExtraS1 setter and notify "ExtraS1"
                // only.
                return ExtraS1;
            }
            set
            {
                ExtraS1 = value;
            }
        }

        public static string GetDisplayedDocumentType(string documentType)
        {
            // Returns the document type unchanged.
            return documentType;
        }

        [DataMember]
        public string ExtraS2
        {
            get
            {
                return _ExtraS2;
            }
            set
            {
                if (_ExtraS2 == value) return;
                _ExtraS2 = value;
                NotifyPropertyChanged("ExtraS2");
            }
        }

        [DataMember]
        public string PosMachineReportNumber
        {
            get
            {
                return _PosMachineReportNumber;
            }
            set
            {
                if (_PosMachineReportNumber == value) return;
                _PosMachineReportNumber = value;
                NotifyPropertyChanged("PosMachineReportNumber");
            }
        }

        [DataMember]
        public string ExternalFidBalance
        {
            get
            {
                return _ExternalFidBalance;
            }
            set
            {
                if (_ExternalFidBalance == value) return;
                _ExternalFidBalance = value;
                NotifyPropertyChanged("ExternalFidBalance");
            }
        }

        [DataMember]
        public int? SalesOrderNoteCount
        {
            get
            {
                return _SalesOrderNoteCount;
            }
            set
            {
                if (_SalesOrderNoteCount == value) return;
                _SalesOrderNoteCount = value;
                NotifyPropertyChanged("SalesOrderNoteCount");
            }
        }

        public bool IsDirectSales
        {
            get
            {
                // True for "DIR" and "LIM". PrefixName labels only "DIR" (as "CMD "), and
                // CustomerOrderNumber drops the time suffix only for "DIR".
                return SalesTypeCode == "DIR" || SalesTypeCode == "LIM";
            }
        }

        public bool IsLimonadeSales
        {
            get
            {
                return SalesTypeCode == "LIM";
            }
        }

        [DataMember]
        public string BillGroupNumber
        {
            get
            {
                return _BillGroupNumber;
            }
            set
            {
                if (_BillGroupNumber == value) return;
                _BillGroupNumber = value;
                NotifyPropertyChanged("BillGroupNumber");
            }
        }

        [DataMember]
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                if (_Location == value) return;
                _Location = value;
                NotifyPropertyChanged("Location");
            }
        }

        [DataMember]
        public string SourceOrigin
        {
            get
            {
                return _SourceOrigin;
            }
            set
            {
                if (_SourceOrigin == value) return;
                _SourceOrigin = value;
                NotifyPropertyChanged("SourceOrigin");
            }
        }

        public string CustomerOrderNumber
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // "DIR" orders use the bare Name. Others append a dash and CreateDate's time as
                // HHmmss, so "12" created at 14:03:09 gives "12-140309".
                if (SalesTypeCode == "DIR")
                {
                    builder.Append(Name);
                }
                else
                {
                    builder.Append(Name + "-").Append(CreateDate.ToString("HHmmss"));
                }
                return builder.ToString();
            }
        }

        [DataMember]
        public string CustomerComment
        {
            get
            {
                return _CustomerComment;
            }
            set
            {
                if (_CustomerComment == value) return;
                _CustomerComment = value;
                NotifyPropertyChanged("CustomerComment");
            }
        }

        [DataMember]
        public string SpecialOfferCode
        {
            get
            {
                return _SpecialOfferCode;
            }
            set
            {
                if (_SpecialOfferCode == value) return;
                _SpecialOfferCode = value;
                NotifyPropertyChanged("SpecialOfferCode");
            }
        }

        [DataMember]
        public decimal? ExtraD1
        {
            get
            {
                return _ExtraD1;
            }
            set
            {
                if (_ExtraD1 == value) return;
                _ExtraD1 = value;
                NotifyPropertyChanged("ExtraD1");
            }
        }

        [DataMember]
        public decimal? ExtraD2
        {
            get
            {
                return _ExtraD2;
            }
            set
            {
                if (_ExtraD2 == value) return;
                _ExtraD2 = value;
                NotifyPropertyChanged("ExtraD2");
                // TotalOffSales is an alias over ExtraD2 and is notified here. TotalOffSale, with
                // its own backing field, is a separate property.
                NotifyPropertyChanged("TotalOffSales");
            }
        }

        public decimal? TotalOffSales
        {
            get
            {
                return ExtraD2;
            }
            set
            {
                // Goes through the ExtraD2 setter, so both names are notified.
                ExtraD2 = value;
            }
        }

        public decimal TotalSales
        {
            get
            {
                // Gift-card amounts are excluded from sales, and a null gift-card total counts as
                // 0. TotalDue 60 with 20 in gift cards gives 40.
                return TotalDue - TotalGiftCard.GetValueOrDefault();
            }
        }

        [DataMember]
        public int? SetCompletedCount
        {
            get
            {
                return _SetCompletedCount;
            }
            set
            {
                if (_SetCompletedCount == value) return;
                _SetCompletedCount = value;
                NotifyPropertyChanged("SetCompletedCount");
                // Both count setters notify AreSetCompleted because it compares the two counts.
                NotifyPropertyChanged("AreSetCompleted");
            }
        }

        [DataMember]
        public int? SetCount
        {
            get
            {
                return _SetCount;
            }
            set
            {
                if (_SetCount == value) return;
                _SetCount = value;
                NotifyPropertyChanged("SetCount");
                NotifyPropertyChanged("AreSetCompleted");
            }
        }

        public bool AreSetCompleted
        {
            get
            {
                // Lifted nullable comparison: if either count is null the result is false. 3
                // completed of 3 gives true, 2 of 3 gives false.
                return SetCompletedCount >= SetCount;
            }
        }

        public ECartBehaviourFlag CartBehavioursFlags
        {
            get
            {
                // Only "Panier" documents carry these flags, read from ExtraI1 with null treated
                // as 0. Every other document type reports None.
                if (DocumentType == "Panier")
                {
                    return (ECartBehaviourFlag)ExtraI1.GetValueOrDefault();
                }
                return ECartBehaviourFlag.None;
            }
            set
            {
                _CartBehavioursFlags = value;
                // The value reaches ExtraI1 only when DocumentType is already "Panier", so
                // DocumentType must be set before the flags. Otherwise the getter keeps returning
                // None.
                if (DocumentType == "Panier")
                {
                    ExtraI1 = (int)value;
                }
            }
        }

    }

}
