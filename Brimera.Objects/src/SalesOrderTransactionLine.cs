/*
 * Describes one money movement attached to a sale, such as a receipt or an account operation, with
 * serialized fields plus computed display values. Only AdditionalInfo and TransactionValue raise
 * change notifications, and only when the value actually changes. The other members are plain
 * auto-properties or values computed on each read from TransactionValue.
 */
using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects;

[System.Runtime.Serialization.DataContract]
public class SalesOrderTransactionLine : BaseObject
{
    [System.Runtime.Serialization.DataMember]
    public Guid SalesOrderId { get; set; } // Vente source

    [System.Runtime.Serialization.DataMember]
    public string ReceiptNumber { get; set; } // Numero de mouvement/ticket

    [System.Runtime.Serialization.DataMember]
    public string SalesTypeName { get; set; } // Nom du mode de vente

    private string _AdditionalInfo;
    [System.Runtime.Serialization.DataMember]
    public string AdditionalInfo
    {
        get { return _AdditionalInfo; }
        set
        {
            if (_AdditionalInfo != value)
            {
                _AdditionalInfo = value;
                NotifyPropertyChanged("AdditionalInfo");
            }
        }
    }

    [System.Runtime.Serialization.DataMember]
    public string Information { get; set; } // Information du mouvement

    private decimal _TransactionValue;
    [System.Runtime.Serialization.DataMember]
    public decimal TransactionValue
    {
        get
        {
            return _TransactionValue;
        }
        set
        {
            if (_TransactionValue != value)
            {
                _TransactionValue = value;
                NotifyPropertyChanged("TransactionValue");
                // TransactionValueInverse has no setter of its own, so it is notified here to keep
                // bindings on it in step with TransactionValue.
                NotifyPropertyChanged("TransactionValueInverse"); // helps when already bind on TransactionValue
            }
        }
    }

    /// <summary>
    /// Not a DataMember, so it is not serialized and is recomputed from TransactionValue on each
    /// read.
    /// </summary>
    public decimal TransactionValueInverse
    {
        get { return -TransactionValue; }
    }

    [System.Runtime.Serialization.DataMember]
    public DateTime TransactionDate { get; set; } // Date du mouvement

    [System.Runtime.Serialization.DataMember]
    public string UserLogin { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string PosMachineName { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string CustomerAccountNumber { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string CustomerLogin { get; set; }

    [System.Runtime.Serialization.DataMember]
    public int? CashInStatus { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string DocumentType { get; set; }// Type de document

    [System.Runtime.Serialization.DataMember]
    public decimal? CustomerAccountBalanceAfterOperation { get; set; }// Solde du compte après l'operation

    public string Label => string.Format("{0} {1}", ReceiptNumber, OperationType);
    /// <summary>
    /// Tracing the subtraction: a balance after the operation of 50 and a value of 20 give a
    /// balance before of 30. If the balance after is null, lifted decimal arithmetic makes the
    /// result null.
    /// </summary>
    public decimal? CustomerAccountBalanceBeforeOperation => CustomerAccountBalanceAfterOperation - TransactionValue;

    [System.Runtime.Serialization.DataMember]
    public string OperationType { get; set; }// Type d'operation

    /// <summary>
    /// A value of -12.5 gives a debit of "12.50" and a null credit. A zero value yields "0.00" for
    /// both debit and credit. The formatting uses the current culture's decimal separator.
    /// </summary>
    public string DebitValueString => TransactionValue > 0 ? null : (-TransactionValue).ToString("0.00");
    public string CreditValueString => TransactionValue < 0 ? null : TransactionValue.ToString("0.00");
}
