/*
 * Carries a voucher amount issued by a source sale and serialized through its DataContract.
 * TargetSalesOrderPaymentId optionally links the voucher to a payment, and IsConsummated flags it
 * as used. None of its properties raise change notifications, although the class derives from
 * BaseObject.
 */
using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects;

[System.Runtime.Serialization.DataContract()]
public class SalesOrderVoucher : BaseObject
{
    public SalesOrderVoucher() { }

    [System.Runtime.Serialization.DataMember()]
    public Guid SalesOrderVoucherId { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public Guid SourceSalesOrderId { get; set; }

    /// <summary>
    /// Nullable, so a voucher can exist without any target payment.
    /// </summary>
    [System.Runtime.Serialization.DataMember()]
    public Guid? TargetSalesOrderPaymentId { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public decimal Value { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public bool IsConsummated { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public DateTime xModifiedDate { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public DateTime CreateDate { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public string CreateUserLogin { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public string CreatePosMachineName { get; set; }

    [System.Runtime.Serialization.DataMember()]
    public string Condition { get; set; }

    /// <summary>
    /// A static field is not part of the serialized contract.
    /// </summary>
    public static readonly string FilePrefix = "SOV_";
}
