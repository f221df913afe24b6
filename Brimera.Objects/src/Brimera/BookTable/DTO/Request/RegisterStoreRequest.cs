/*
 * Data to register a store: store details, owner contact and personal details, consent time, an
 * optional key name and initial services.
 */
using Brimera.BookTable.DTO.Model;

namespace Brimera.BookTable.DTO.Request;

public class RegisterStoreRequest
{
    public StoreInfos StoreInfos { get; set; } = new();
    public UserContact OwnerContact { get; set; } = new();
    public UserPersonalInfos OwnerInfos { get; set; } = new();
    public DateTime PolicyConsentTime { get; set; }
    public string? KeyName { get; set; }
    public IEnumerable<Service> Services { get; set; } = [];
}
