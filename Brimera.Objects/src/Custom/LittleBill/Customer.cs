// https://developer.littlebigcom.com/api-reference/#customers

namespace Brimera.Objects.Custom.LittleBill;

/// <summary>
/// Customer record whose PhoneNumber is a nested object rather than a string; no JSON attributes
/// are applied.
/// </summary>
public class Customer
{
    public string Id { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public PhoneNumber PhoneNumber { get; set; }
}
