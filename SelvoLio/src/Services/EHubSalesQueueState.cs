/*
 * Three states for a hub sales queue item; an unset value reads as Pending, the zero member.
 */
namespace SelvoLio.Services;

public enum EHubSalesQueueState
{
    Pending,
    ToReread,
    ToVerify
}
