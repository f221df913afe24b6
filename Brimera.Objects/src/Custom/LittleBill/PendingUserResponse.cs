/*
 * Pending user record: ids for user, creator, store and sale, a phone number and optional
 * timestamps.
 */
using System;

namespace Brimera.Objects.Custom.LittleBill;

public class PendingUserResponse
{
    public string Id { get; set; }
    public string UserId { get; set; }
    public DateTime? DateCreated { get; set; }
    public DateTime? LastModified { get; set; }
    public string CreatorId { get; set; }
    public string StoreId { get; set; }
    public string SaleId { get; set; }
    public string PhoneNumber { get; set; }
}
