/*
 * The one member reuses ESalesOrderItemType.SalesOrderDetail's value, 0, so both enums share that
 * number.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "SalesLocationItemType")]
public enum ESalesLocationItemType
{
    [EnumMember] SalesLocationItem = ESalesOrderItemType.SalesOrderDetail
}
