/*
 * Store id and phone number, serialized by Newtonsoft.Json under the camelCase names storeId and
 * phoneNumber.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.LittleBill;

public class PendingUserRequest
{
    [JsonProperty("storeId")]
    public string StoreId { get; set; }

    [JsonProperty("phoneNumber")]
    public string PhoneNumber { get; set; }
}
