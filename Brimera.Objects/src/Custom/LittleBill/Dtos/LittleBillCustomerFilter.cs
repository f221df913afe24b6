namespace Brimera.Objects.Custom.LittleBill.Dtos;

/// <summary>Selects LittleBill customers (/LittleBill/SearchCustomers) by id or by phone.</summary>
public class LittleBillCustomerFilter
{
    public string Id { get; set; }

    public string Phone { get; set; }
}
