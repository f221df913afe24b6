/*
 * Keeps a customer's options as a list of CustomerOptionObject parsed from a comma-separated
 * string, and writes them back with ToString. Add enforces exclusive groups by removing
 * conflicting prefixes before appending, and the Set* helpers build on RemoveAll and Add. Lookups
 * match by prefix and return the first hit in list order, while ToString and GetCreditOption work
 * on a copy sorted by code. Methods that remove while scanning iterate over a ToArray snapshot,
 * because a List cannot change during its own enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brimera.Objects
{
  public class CustomerOptionsManager : BaseObject
  {
    private string _Options;
    /// <summary>
    /// Replaced by Refresh in the constructor. _Options is read only there, so later changes live
    /// in this list alone.
    /// </summary>
    private List<CustomerOptionObject> _OptionObjects = new List<CustomerOptionObject>();

    public CustomerOptionsManager(string options)
    {
      _Options = options;
      Refresh();
    }
    private void Refresh()
    {
      string[] optionCodes;
      // Pieces are kept untrimmed, and empty ones (as in "A,,B") become empty options. A null or
      // blank string gives an empty list.
      if (!string.IsNullOrWhiteSpace(_Options)) optionCodes = _Options.Split(',');
      else optionCodes = null;
      _OptionObjects = new List<CustomerOptionObject>();
      if (optionCodes != null)
      {
        foreach (string optionCode in optionCodes)
        {
          _OptionObjects.Add(new CustomerOptionObject(optionCode));
        }
      }
    }
    public CustomerOptionObject Add(string option)
    {
      // Empty strings are rejected too, with ArgumentNullException.
      if (string.IsNullOrEmpty(option)) throw new ArgumentNullException(nameof(option));
      CustomerOptionObject newOption = new CustomerOptionObject(option);
      // AUT and VIP replace every AUT, VIP and REM entry, while REM removes only AUT and VIP, so
      // several REM entries can coexist. For example, "VIP10,RM-X" plus "AUT5" leaves "AUT5", but
      // "AUT5,RM-X" plus "RM-Y" leaves "RM-X,RM-Y".
      if (newOption.IsOption_AUT || newOption.IsOption_VIP || newOption.IsOption_REM)
      {
        if (newOption.IsOption_AUT || newOption.IsOption_VIP)
        {
          RemoveAll(CustomerOptionCodes.Option_AUT);
          RemoveAll(CustomerOptionCodes.Option_VIP);
          RemoveAll(CustomerOptionCodes.Option_REM);
        }
        else
        {
          RemoveAll(CustomerOptionCodes.Option_AUT);
          RemoveAll(CustomerOptionCodes.Option_VIP);
        }
      }
      else if (newOption.IsOption_CLBR || newOption.IsOption_CTIC)
      {
        RemoveAll(CustomerOptionCodes.Option_CLBR);
        RemoveAll(CustomerOptionCodes.Option_CTIC);
      }
      else if (newOption.IsOption_DIFF || newOption.IsOption_DIRC)
      {
        RemoveAll(CustomerOptionCodes.Option_DIFF);
        RemoveAll(CustomerOptionCodes.Option_DIRC);
      }
      else if (newOption.IsOption_PCTP)
      {
        RemoveAll(CustomerOptionCodes.Option_PCTP);
      }
      else if (newOption.IsOption_ECH || newOption.IsOption_PAPR)
      {
        // ECH and PAPR each replace only their own kind. Codes in no group are appended beside
        // existing ones, duplicates included.
        RemoveAll(newOption.IsOption_ECH ? CustomerOptionCodes.Option_ECH : CustomerOptionCodes.Option_PAPR);
      }
      _OptionObjects.Add(newOption);

      return newOption;
    }
    public void RemoveOne(string option)
    {
      if (string.IsNullOrEmpty(option)) return;
      // Only the first match in list order is removed, and the loop stops right after it.
      CustomerOptionObject[] options = _OptionObjects.ToArray();
      foreach (CustomerOptionObject deletedOption in options)
      {
        if (deletedOption.IsOption(option))
        {
          _OptionObjects.Remove(deletedOption);
          break;
        }
      }
    }
    public bool HasOption(string option)
    {
      // This guard is needed because an empty prefix would match every option.
      if (string.IsNullOrEmpty(option)) return false;
      foreach (CustomerOptionObject thisOption in _OptionObjects.ToArray())
      {
        if (thisOption.IsOption(option)) return true;
      }
      return false;
    }
    public CustomerOptionObject GetOption(string option)
    {
      if (string.IsNullOrEmpty(option)) return null;
      foreach (CustomerOptionObject thisOption in _OptionObjects.ToArray())
      {
        if (thisOption.IsOption(option)) return thisOption;
      }
      return null;
    }
    /// <summary>
    /// Returns how many options starting with the prefix were removed; callers here ignore the
    /// count.
    /// </summary>
    private int RemoveAll(string optionPrefix)
    {
      int count = 0;
      CustomerOptionObject[] options = _OptionObjects.ToArray();
      foreach (CustomerOptionObject deletedOption in options)
      {
        if (deletedOption.IsOption(optionPrefix))
        {
          _OptionObjects.Remove(deletedOption);
          count++;
        }
      }
      return count;
    }
    public string GetDiplayedOptions()
    {
      StringBuilder strOptions = new StringBuilder();
      foreach (CustomerOptionObject option in _OptionObjects)
      {
        // CLBR and CTIC are left out. The rest appear as display labels in list order,
        // comma-joined with the trailing comma dropped, and an empty list gives "".
        if ((!option.IsOption_CTIC) && (!option.IsOption_CLBR))
        {
          strOptions.Append(option.GetDisplayOption()).Append(",");
        }
      }
      if (strOptions.Length > 0) strOptions.Remove(strOptions.Length - 1, 1);
      return strOptions.ToString();
    }
    public override string ToString()
    {
      StringBuilder strOptions = new StringBuilder();
      CustomerOptionObject optionDIFF = null;
      CustomerOptionObject optionDIRC = null;
      // Sorted by code, with DIFF and DIRC held back and written last, DIFF first, so
      // "PCTP,DIFF,CLBR-1" becomes "CLBR-1,PCTP,DIFF". With several DIFF or DIRC entries, only the
      // last one in sort order is written.
      foreach (CustomerOptionObject option in _OptionObjects.OrderBy((it) => it.Option))
      {
        if (option.IsOption_DIFF)
        {
          optionDIFF = option;
          continue;
        }
        if (option.IsOption_DIRC)
        {
          optionDIRC = option;
          continue;
        }
        strOptions.Append(option.Option).Append(",");
      }
      if (optionDIFF != null)
      {
        strOptions.Append(optionDIFF.Option).Append(",");
      }
      if (optionDIRC != null)
      {
        strOptions.Append(optionDIRC.Option).Append(",");
      }
      if (strOptions.Length > 0) strOptions.Remove(strOptions.Length - 1, 1);
      return strOptions.ToString();
    }

    public bool HasDiscountOption()
    {
      foreach (CustomerOptionObject thisOption in _OptionObjects.ToArray())
      {
        // True when any AUT, VIP or REM option is present. The same three codes drive the methods
        // below.
        if (thisOption.IsOption_AUT || thisOption.IsOption_VIP || thisOption.IsOption_REM)
        {
          return true;
        }
      }
      return false;
    }

    public string GetDiplayedDiscountOptions()
    {
      StringBuilder strOptions = new StringBuilder();
      foreach (CustomerOptionObject option in _OptionObjects)
      {
        if (option.IsOption_AUT || option.IsOption_VIP || option.IsOption_REM)
        {
          // GetDisplayOption has no label for these codes, so this lists their raw text.
          strOptions.Append(option.GetDisplayOption()).Append(",");
        }
      }
      if (strOptions.Length > 0) strOptions.Remove(strOptions.Length - 1, 1);
      return strOptions.ToString();
    }

    public void RemoveAllDiscountOptions()
    {
      foreach (CustomerOptionObject thisOption in _OptionObjects.ToArray())
      {
        if (thisOption.IsOption_AUT || thisOption.IsOption_VIP || thisOption.IsOption_REM)
        {
          _OptionObjects.Remove(thisOption);
        }
      }
    }

    public IEnumerable<CustomerOptionObject> GetAllDiscountOptions()
    {
      List<CustomerOptionObject> lstOption = new List<CustomerOptionObject>();
      foreach (var thisOption in _OptionObjects.ToArray())
      {
        if (thisOption.IsOption_AUT || thisOption.IsOption_VIP || thisOption.IsOption_REM) lstOption.Add(thisOption);
      }
      return lstOption;
    }
    public List<CustomerOptionObject> GetAllREMOptions()
    {
      var lstOption = new List<CustomerOptionObject>();
      foreach (var thisOption in _OptionObjects.ToArray())
      {
        if (thisOption.IsOption_REM) lstOption.Add(thisOption);
      }
      return lstOption;
    }

    // ---- Conditions de règlement (ECH) ----

    /// <summary>Conditions encodées dans l'option ECH.</summary>
    public PaymentTerms GetPaymentTerms()
    {
      // Uses the first ECH option in list order, and passes null to Parse when there is none.
      return PaymentTerms.Parse(GetOption(CustomerOptionCodes.Option_ECH)?.Option);
    }

    /// <summary>
    /// Pose les conditions : retire toute option ECH puis ajoute celle des conditions
    /// fournies (aucune si null).
    /// </summary>
    public void SetPaymentTerms(PaymentTerms terms)
    {
      RemoveAll(CustomerOptionCodes.Option_ECH);
      // The explicit RemoveAll clears ECH even when terms is null. A null or empty ToOption result
      // makes Add throw ArgumentNullException.
      if (terms != null) Add(terms.ToOption());
    }

    // ---- Délivrance papier (PAPR) ----

    /// <summary>True si l'option PAPR est posée.</summary>
    public bool IsPaperDelivery
    {
      get { return HasOption(CustomerOptionCodes.Option_PAPR); }
    }

    /// <summary>Pose/retire le marqueur papier. Idempotent (un seul PAPR à la fois).</summary>
    public void SetPaperDelivery(bool paper)
    {
      RemoveAll(CustomerOptionCodes.Option_PAPR);
      // Removing first leaves at most one PAPR, and none when paper is false.
      if (paper) Add(CustomerOptionCodes.Option_PAPR);
    }

    /// <summary>
    /// Modalité de crédit du client : retourne l'option CLBR-* ou CTIC-* posée,
    /// sinon null.
    /// </summary>
    public string GetCreditOption()
    {
      // Sorted by code, so with several credit options the lowest-sorting one wins:
      // "CTIC-2,CLBR-1" returns "CLBR-1".
      foreach (var option in _OptionObjects.OrderBy(it => it.Option))
      {
        if (option.IsOption_CLBR || option.IsOption_CTIC) return option.Option;
      }
      return null;
    }

  }
}
