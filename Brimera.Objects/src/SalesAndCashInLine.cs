/*
 * Merges sale detail lines and cash-in lines into one row type, SalesAndCashInLine, which extends
 * SalesDetailLine with payment fields. Each factory builds the row by round-tripping its source
 * through ObjectHelper's serialize and deserialize calls. It then stamps LineType with a fixed
 * label naming the source kind. NameOrPaymentType gives a single label column that falls back to
 * joining Name and PaymentType.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    /// <summary>
    /// Sequential SalesDetailLine And CashInSalesOrderLine class
    /// </summary>
    [DataContract]
    public class SalesAndCashInLine : SalesDetailLine
    {

        public static SalesAndCashInLine FromSalesDetailLine(SalesDetailLine salesDetailLine)
        {
            var sale = ObjectHelper.DeserializeObject<SalesAndCashInLine>(ObjectHelper.SerializeObject(salesDetailLine, false), false);
            sale.LineType = "LIGNE ARTICLE";
            return sale;
        }

        public static SalesAndCashInLine FromCashInSalesOrderLine(CashInSalesOrderLine cashInSalesDetailLine)
        {
            var sale = ObjectHelper.DeserializeObject<SalesAndCashInLine>(ObjectHelper.SerializeObject(cashInSalesDetailLine, false), false);
            // Copied by hand from the source's CreateDate because GetSalesAndCashInLines sorts on
            // CreatedDate as its final key.
            sale.CreatedDate = cashInSalesDetailLine.CreateDate;
            sale.LineType = "LIGNE ENCAISSEMENT";
            return sale;
        }

        public SalesAndCashInLine()
        {
        }

        [DataMember]
        [Display(Name = "Type de ligne")]
        public string LineType { get; set; }

        [DataMember]
        [Display(Name = "Type d'encaissement")]
        public string PaymentType { get; set; }

        [DataMember]
        [Display(Name = "Montant reçu")]
        public decimal Value { get; set; }

        [DataMember]
        [Display(Name = "Montant encaissé")]
        public decimal ValueCashIn { get; set; }

        [DataMember]
        [Display(Name = "Pourboire")]
        public decimal TipValue { get; set; }

        [DataMember]
        [Display(Name = "Info quantité")]
        public int QtyInfo { get; set; }

        [DataMember]
        [Display(Name = "Code opération")]
        public string OperationCode { get; set; }

        private string _NameOrPaymentType;
        [DataMember]
        [Display(Name = "Libellé")]
        public string NameOrPaymentType
        {
            get
            {
                // The label is computed lazily and cached, so later changes to Name or PaymentType
                // are not reflected until the field is reset to null. C# treats null operands of
                // string + as empty, so Name "Menu" with PaymentType null gives "Menu".
                if (_NameOrPaymentType == null)
                {
                    _NameOrPaymentType = Name + PaymentType;
                }
                return _NameOrPaymentType;
            }
            set
            {
                _NameOrPaymentType = value;
            }
        }
    }
}
