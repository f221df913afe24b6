/*
 * Store with an id, a name, an address object, a phone and an e-mail.
 */
namespace Brimera.Objects.Custom.LittleBill;

public class Store
{
    public string Id { get; set; }
    public string Name { get; set; }
    public StoreAddress StoreAddress { get; set; }
    public string Phone { get; set; }
    public string EMail { get; set; }
}
