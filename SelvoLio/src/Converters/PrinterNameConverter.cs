/*
 * Turns printer-location keys into display names for bindings and pickers. Init copies configured
 * printer names onto the shared, static PrintLocation entries. Selectables, ChoiceItems and
 * Convert read those DisplayName values at call time, so Init must run first for configured names
 * to appear. Convert accepts a single EPrintLocation name or a comma-separated list of names. It
 * maps each recognised name to its display name and passes other text through as described at each
 * branch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using SelvoLio.ViewModels;

using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Converters;

public class PrinterNameConverter : IValueConverter
{
    /// <summary>
    /// Each key equals the name of the matching EPrintLocation member, so Convert(string) can parse
    /// it back to a location.
    /// </summary>
    public static string Kitchen1Key { get; } = "KitchenPrinter1";
    public static string Kitchen2Key { get; } = "KitchenPrinter2";
    public static string Kitchen3Key { get; } = "KitchenPrinter3";
    public static string Kitchen4Key { get; } = "KitchenPrinter4";
    public static string Bar1Key { get; } = "BarPrinter1";
    public static string Bar2Key { get; } = "BarPrinter2";
    public static string Bar3Key { get; } = "BarPrinter3";
    public static string Bar4Key { get; } = "BarPrinter4";
    public static string Prepa1Key { get; } = "PrepaPrinter1";
    public static string Prepa2Key { get; } = "PrepaPrinter2";
    public static string Prepa3Key { get; } = "PrepaPrinter3";
    public static string Prepa4Key { get; } = "PrepaPrinter4";
   
    /// <summary>
    /// Overwrites static DisplayName values that every later caller sees. A slot whose manager or
    /// SystemConfigurationState is null keeps its previous name. The catch swallows any exception,
    /// so a failure partway leaves the earlier slots updated and the later ones unchanged.
    /// </summary>
    public static void Init(SystemConfigurationStateService systemConfigurationStateService)
    {
        try
        {
            // Each of the twelve slots repeats the same pattern: fetch its configuration manager,
            // then copy Name only when a state is present.
            var kitchen1Printer = systemConfigurationStateService.GetKitchenPrinter1SystemConfigurationManager();
            if (kitchen1Printer?.SystemConfigurationState != null)
            {
                PrintLocation.CUISINE1.DisplayName = kitchen1Printer.Name;
            }

            var kitchen2Printer = systemConfigurationStateService.GetKitchenPrinter2SystemConfigurationManager();
            if (kitchen2Printer?.SystemConfigurationState != null)
            {
                PrintLocation.CUISINE2.DisplayName = kitchen2Printer.Name;
            }

            var kitchen3Printer = systemConfigurationStateService.GetKitchenPrinter3SystemConfigurationManager();
            if (kitchen3Printer?.SystemConfigurationState != null)
            {
                PrintLocation.CUISINE3.DisplayName = kitchen3Printer.Name;
            }

            var kitchen4Printer = systemConfigurationStateService.GetKitchenPrinter4SystemConfigurationManager();
            if (kitchen4Printer?.SystemConfigurationState != null)
            {
                PrintLocation.CUISINE4.DisplayName = kitchen4Printer.Name;
            }

            var bar1Printer = systemConfigurationStateService.GetBarPrinter1SystemConfigurationManager();
            if (bar1Printer?.SystemConfigurationState != null)
            {
                PrintLocation.BAR1.DisplayName = bar1Printer.Name;
            }

            var bar2Printer = systemConfigurationStateService.GetBarPrinter2SystemConfigurationManager();
            if (bar2Printer?.SystemConfigurationState != null)
            {
                PrintLocation.BAR2.DisplayName = bar2Printer.Name;
            }

            var bar3Printer = systemConfigurationStateService.GetBarPrinter3SystemConfigurationManager();
            if (bar3Printer?.SystemConfigurationState != null)
            {
                PrintLocation.BAR3.DisplayName = bar3Printer.Name;
            }
            var bar4Printer = systemConfigurationStateService.GetBarPrinter4SystemConfigurationManager();
            if (bar4Printer?.SystemConfigurationState != null)
            {
                PrintLocation.BAR4.DisplayName = bar4Printer.Name;
            }

            var prepa1Printer = systemConfigurationStateService.GetPrepaPrinter1SystemConfigurationManager();
            if (prepa1Printer?.SystemConfigurationState != null)
            {
                PrintLocation.PREPA1.DisplayName = prepa1Printer.Name;
            }

            var prepa2Printer = systemConfigurationStateService.GetPrepaPrinter2SystemConfigurationManager();
            if (prepa2Printer?.SystemConfigurationState != null)
            {
                PrintLocation.PREPA2.DisplayName = prepa2Printer.Name;
            }

            var prepa3Printer = systemConfigurationStateService.GetPrepaPrinter3SystemConfigurationManager();
            if (prepa3Printer?.SystemConfigurationState != null)
            {
                PrintLocation.PREPA3.DisplayName = prepa3Printer.Name;
            }

            var prepa4Printer = systemConfigurationStateService.GetPrepaPrinter4SystemConfigurationManager();
            if (prepa4Printer?.SystemConfigurationState != null)
            {
                PrintLocation.PREPA4.DisplayName = prepa4Printer.Name;
            }
        }
        catch
        {
            // ignore - keep defaults if service is unavailable
        }            
    }
        
    /// <summary>
    /// Builds a new list on each call, and each Name is read at that moment. A list built before
    /// Init keeps the old names.
    /// </summary>
    public static IEnumerable<SelectableItem> Selectables()
    {
        return 
        [
            new() { Tag = EPrintLocation.KitchenPrinter1, Name = PrintLocation.CUISINE1.DisplayName},
            new() { Tag = EPrintLocation.KitchenPrinter2, Name = PrintLocation.CUISINE2.DisplayName },
            new() { Tag = EPrintLocation.KitchenPrinter3, Name = PrintLocation.CUISINE3.DisplayName },
            new() { Tag = EPrintLocation.KitchenPrinter4, Name = PrintLocation.CUISINE4.DisplayName },
            new() { Tag = EPrintLocation.BarPrinter1, Name = PrintLocation.BAR1.DisplayName },
            new() { Tag = EPrintLocation.BarPrinter2, Name = PrintLocation.BAR2.DisplayName },
            new() { Tag = EPrintLocation.BarPrinter3, Name = PrintLocation.BAR3.DisplayName },
            new() { Tag = EPrintLocation.BarPrinter4, Name = PrintLocation.BAR4.DisplayName },
            new() { Tag = EPrintLocation.PrepaPrinter1, Name = PrintLocation.PREPA1.DisplayName },
            new() { Tag = EPrintLocation.PrepaPrinter2, Name = PrintLocation.PREPA2.DisplayName },
            new() { Tag = EPrintLocation.PrepaPrinter3, Name = PrintLocation.PREPA3.DisplayName },
            new() { Tag = EPrintLocation.PrepaPrinter4, Name = PrintLocation.PREPA4.DisplayName }
        ];
    }

    /// <summary>
    /// The first entry is the None choice with a fixed label. Each Value is the enum member's name,
    /// which Convert(string) turns back into a display name, or into an empty string for None.
    /// </summary>
    public static IEnumerable<ChoiceItem> ChoiceItems()
    {
        return
        [
            new() { Value = EPrintLocation.None.ToString(), Tag = EPrintLocation.None, Name = "AUCUNE" },
            new() { Value = EPrintLocation.KitchenPrinter1.ToString(), Tag = EPrintLocation.KitchenPrinter1, Name = PrintLocation.CUISINE1.DisplayName },
            new() { Value = EPrintLocation.KitchenPrinter2.ToString(), Tag = EPrintLocation.KitchenPrinter2, Name = PrintLocation.CUISINE2.DisplayName },
            new() { Value = EPrintLocation.KitchenPrinter3.ToString(), Tag = EPrintLocation.KitchenPrinter3, Name = PrintLocation.CUISINE3.DisplayName },
            new() { Value = EPrintLocation.KitchenPrinter4.ToString(), Tag = EPrintLocation.KitchenPrinter4, Name = PrintLocation.CUISINE4.DisplayName },
            new() { Value = EPrintLocation.BarPrinter1.ToString(), Tag = EPrintLocation.BarPrinter1, Name = PrintLocation.BAR1.DisplayName },
            new() { Value = EPrintLocation.BarPrinter2.ToString(), Tag = EPrintLocation.BarPrinter2, Name = PrintLocation.BAR2.DisplayName },
            new() { Value = EPrintLocation.BarPrinter3.ToString(), Tag = EPrintLocation.BarPrinter3, Name = PrintLocation.BAR3.DisplayName },
            new() { Value = EPrintLocation.BarPrinter4.ToString(), Tag = EPrintLocation.BarPrinter4, Name = PrintLocation.BAR4.DisplayName },
            new() { Value = EPrintLocation.PrepaPrinter1.ToString(), Tag = EPrintLocation.PrepaPrinter1, Name = PrintLocation.PREPA1.DisplayName },
            new() { Value = EPrintLocation.PrepaPrinter2.ToString(), Tag = EPrintLocation.PrepaPrinter2, Name = PrintLocation.PREPA2.DisplayName },
            new() { Value = EPrintLocation.PrepaPrinter3.ToString(), Tag = EPrintLocation.PrepaPrinter3, Name = PrintLocation.PREPA3.DisplayName },
            new() { Value = EPrintLocation.PrepaPrinter4.ToString(), Tag = EPrintLocation.PrepaPrinter4, Name = PrintLocation.PREPA4.DisplayName }
        ];
    }

    /// <summary>
    /// Trace: "KitchenPrinter1, Oops" splits into "KitchenPrinter1" and " Oops". The trimmed first
    /// part parses and is replaced by its display name. "Oops" fails to parse and is dropped, so
    /// the result is that single name with the trailing separator removed.
    /// </summary>
    public static string Convert(string key)
    {          
        // Null stays null and empty stays empty.
        if (string.IsNullOrEmpty(key)) return key;
        // None is shown as no text at all rather than as its name.
        if (key == EPrintLocation.None.ToString()) return string.Empty;

        // Gère les valeurs composites séparées par virgule, ex: "CUISINE1, BAR2"
        if (key.Contains(","))
        {
            // RemoveEmptyEntries skips the empty segments between doubled commas. An input such as
            // "," therefore produces no parts and returns an empty string.
            var parts = key.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var sb = new StringBuilder();
            foreach (var part in parts)
            {
                var trimmed = part.Trim();
                // Enum.TryParse here is case-sensitive and also accepts numeric text. Parts that
                // fail to parse are silently left out of the composite result.
                if (Enum.TryParse(trimmed, out EPrintLocation loc))
                {
                    // A parsed location that has no entry in PrintLocations keeps its trimmed name
                    // in the output.
                    if (PrintLocation.PrintLocations.TryGetValue(loc, out var pl))
                        sb.Append(pl.DisplayName).Append(", ");
                    else
                        sb.Append(trimmed).Append(", ");
                }
            }
            // supprime le ", " final
            if (sb.Length > 2)
                sb.Remove(sb.Length - 2, 2);

            return sb.ToString();
        }

        // Valeur unitaire
        if (Enum.TryParse(key, out EPrintLocation location))
        {
            // In the single-value case a missing dictionary entry, like unparseable text, returns
            // the key unchanged rather than dropping it.
            if (PrintLocation.PrintLocations.TryGetValue(location, out var printLoc))
                return printLoc.DisplayName;
            return key;
        }

        return key;
    }
    /// <summary>
    /// Enum-typed values work too, because ToString on an EPrintLocation gives the member name that
    /// the string overload parses.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var key = value == null ? string.Empty : value.ToString();
        // Guards against a ToString override that returns null, so Convert(string) never receives
        // null from a binding.
        key ??= string.Empty;
        return Convert(key);
    }
    

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
