namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Kinds of customer request; a request carries the member's name as its RequestType text.
/// </summary>
public enum CustomerRequestType
{
    Invoice
}
