/*
 * Prefix codes matched against the start of each option string by CustomerOptionObject and
 * CustomerOptionsManager. An option belongs to a code when its text begins with that code's value.
 */
namespace Brimera.Objects
{
  ///<summary>
  /// Codes des options d'un client.
  ///</summary>
  public class CustomerOptionCodes
  {
    public static readonly string Option_AUT = "AUT";
    public static readonly string Option_VIP = "VIP";
    public static readonly string Option_REM = "RM-";
    public static readonly string Option_DIFF = "DIFF";
    public static readonly string Option_DIRC = "DIRC";
    public static readonly string Option_PCTP = "PCTP";
    public static readonly string Option_CLBR = "CLBR";
    public static readonly string Option_CTIC = "CTIC";
    public static readonly string Option_ECH = "ECH";
    public static readonly string Option_PAPR = "PAPR";
  }
}
