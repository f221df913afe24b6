/*
 * Serializable status of a queued processing run for one POS. It holds its state, UTC times for
 * queueing, start and completion, an error message and the per-request items handled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerRequestProcessingRun
  {
    [DataMember]
    public Guid RunId { get; set; }

    [DataMember]
    public string PosId { get; set; }

    [DataMember]
    public ECustomerRequestProcessingState State { get; set; }

    [DataMember]
    public System.DateTime QueuedAtUtc { get; set; }

    [DataMember]
    public System.DateTime? StartedAtUtc { get; set; }

    [DataMember]
    public System.DateTime? CompletedAtUtc { get; set; }

    [DataMember]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Starts empty, so a new run can be filled or enumerated without a null check.
    /// </summary>
    [DataMember]
    public List<CustomerRequestProcessingItem> Items { get; set; } = new List<CustomerRequestProcessingItem>();

    /// <summary>
    /// Computed and not serialized: true once State is Completed or Failed, whatever the timestamps
    /// hold.
    /// </summary>
    public bool IsFinished
    {
      get { return State == ECustomerRequestProcessingState.Completed || State == ECustomerRequestProcessingState.Failed; }
    }
  }

  [DataContract]
  public class CustomerRequestProcessingItem
  {
    [DataMember]
    public Guid RequestId { get; set; }

    [DataMember]
    public string TicketId { get; set; }

    [DataMember]
    public string RequestType { get; set; }

    [DataMember]
    public string Status { get; set; }

    [DataMember]
    public string DocumentNumber { get; set; }

    [DataMember]
    public string ErrorMessage { get; set; }
  }
}
