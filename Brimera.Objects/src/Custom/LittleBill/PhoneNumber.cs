/*
 * Phone number held as national, country-code, region-code and E.164 strings.
 */
namespace Brimera.Objects.Custom.LittleBill;

public class PhoneNumber
{
    public string NationalNumber { get; set; }
    public string CountryCode { get; set; }
    public string RegionCode { get; set; }
    public string E164Number { get; set; }
}
