/*
 * Message types for applying rewards to a sales order and for releasing one. The apply request
 * names the order, an operation id, the POS machine, the user login and one choice per reward. Its
 * result returns the applied effects, a refusal text, an already-recorded flag, the order and the
 * points available. The release pair carries a single option id and returns the same result
 * fields, without the applied list.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ApplyRewardsRequest : BaseObject
    {
        [DataMember] public Guid SalesOrderId { get; set; }

        [DataMember] public Guid OperationId { get; set; }
        [DataMember] public string PosMachineName { get; set; }
        [DataMember] public string UserLogin { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new request can take choices without a null check unless a
        /// caller assigns null.
        /// </summary>
        [DataMember] public System.Collections.Generic.List<ApplyRewardChoice> Rewards { get; set; } = new();
    }

    [DataContract]
    public class ApplyRewardChoice : BaseObject
    {
        [DataMember] public Guid CustomerOptionId { get; set; }
        /// <summary>
        /// Both targets are nullable, so a choice may point at an order line, a product, both or
        /// neither.
        /// </summary>
        [DataMember] public Guid? SalesOrderDetailId { get; set; }
        [DataMember] public Guid? ProductId { get; set; }
    }

    [DataContract]
    public class ApplyRewardsResult : BaseObject
    {
        /// <summary>
        /// Starts empty, so a result with nothing applied still enumerates safely.
        /// </summary>
        [DataMember] public System.Collections.Generic.List<ApplyRewardApplied> Applied { get; set; } = new();
        [DataMember] public string Refusal { get; set; }
        [DataMember] public bool AlreadyRecorded { get; set; }
        [DataMember] public SalesOrder SalesOrder { get; set; }
        [DataMember] public decimal PointsAvailable { get; set; }
    }

    [DataContract]
    public class ApplyRewardApplied : BaseObject
    {
        [DataMember] public Guid CustomerOptionId { get; set; }
        [DataMember] public string Effect { get; set; }
        [DataMember] public Guid? SalesOrderDetailId { get; set; }
        [DataMember] public decimal PointsDebited { get; set; }
        [DataMember] public decimal LostAmount { get; set; }
    }

    [DataContract]
    public class ReleaseRewardRequest : BaseObject
    {
        [DataMember] public Guid SalesOrderId { get; set; }
        [DataMember] public Guid CustomerOptionId { get; set; }
        [DataMember] public Guid OperationId { get; set; }
        [DataMember] public string PosMachineName { get; set; }
        [DataMember] public string UserLogin { get; set; }
    }

    [DataContract]
    public class ReleaseRewardResult : BaseObject
    {
        [DataMember] public string Refusal { get; set; }
        [DataMember] public bool AlreadyRecorded { get; set; }
        [DataMember] public SalesOrder SalesOrder { get; set; }
        [DataMember] public decimal PointsAvailable { get; set; }
    }
}
