/*
 * Wraps one option string and classifies it by prefix: each IsOption_* property tests whether the
 * text starts with the matching CustomerOptionCodes value. GetValue and GetSpecialOfferCode read
 * what follows the first three characters. GetDisplayOption maps a few codes to fixed labels and
 * otherwise returns the raw text.
 */
using System.Globalization;

namespace Brimera.Objects
{
  public class CustomerOptionObject
  {
    private string _Option;

    public string Option
    {
      get { return _Option; }
    }

    public CustomerOptionObject(string option)
    {
      // Null is stored as an empty string, so Option and the StartsWith calls below never see
      // null.
      _Option = option ?? string.Empty;
    }
    /// <summary>
    /// This is a prefix test, not equality: "VIP10" counts as VIP, and an empty prefix matches
    /// every option.
    /// </summary>
    public bool IsOption(string optionPrefix)
    {
      return _Option.StartsWith(optionPrefix);
    }

    public bool IsOption_AUT
    {
      get { return IsOption(CustomerOptionCodes.Option_AUT); }
    }

    public bool IsOption_VIP
    {
      get { return IsOption(CustomerOptionCodes.Option_VIP); }
    }

    public bool IsOption_REM
    {
      get { return IsOption(CustomerOptionCodes.Option_REM); }
    }
    public bool IsOption_DIFF
    {
      get { return IsOption(CustomerOptionCodes.Option_DIFF); }
    }
    public bool IsOption_DIRC
    {
      get { return IsOption(CustomerOptionCodes.Option_DIRC); }
    }

    public bool IsOption_PCTP
    {
      get { return IsOption(CustomerOptionCodes.Option_PCTP); }
    }
    public bool IsOption_CLBR
    {
      get { return IsOption(CustomerOptionCodes.Option_CLBR); }
    }

    public bool IsOption_CTIC
    {
      get { return IsOption(CustomerOptionCodes.Option_CTIC); }
    }

    public bool IsOption_ECH
    {
      get { return IsOption(CustomerOptionCodes.Option_ECH); }
    }

    public bool IsOption_PAPR
    {
      get { return IsOption(CustomerOptionCodes.Option_PAPR); }
    }

    public double GetValue()
    {
      if (IsOption_AUT || IsOption_VIP)
      {
        string keyCode = this.Option;
        if (!string.IsNullOrEmpty(keyCode) && keyCode.Length > 3)
        {
          // Everything after the three-letter code is read as the number, so "AUT12.5" gives 12.5
          // under the invariant culture. Signs, spaces and thousands separators are not allowed,
          // so "VIP-5" fails to parse and the method returns 0.
          string numberStr = keyCode.Substring(3, keyCode.Length - 3);
          double parsedValue;
          if (double.TryParse(numberStr, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsedValue))
          {
            return parsedValue;
          }
        }
      }
      // Also returned for any other code and for a bare "AUT" or "VIP" with nothing after it.
      return 0;
    }

    public string GetSpecialOfferCode()
    {
      // Skips the three-character prefix, so "RM-X42" returns "X42". A bare prefix or any other
      // option returns null.
      if (IsOption_REM && !string.IsNullOrEmpty(Option) && Option.Length > 3)
      {
        return Option.Substring(3, Option.Length - 3);
      }
      return null;
    }

    public string GetDisplayOption()
    {
      // Checked in this order and by prefix. Codes with no label here, such as AUT or VIP, fall
      // through to the raw text.
      if (IsOption_DIFF) return "FACTURE";

      if (IsOption_DIRC) return "IMMEDIAT";

      if (IsOption_ECH)
      {
        var terms = PaymentTerms.Parse(this.Option);
        // Falls back to the raw option when parsing yields null or the terms have no label.
        return terms?.Label ?? this.Option;
      }
      if (IsOption_PAPR) return "ENVOI PAPIER";

      return Option;
    }

  }
}
