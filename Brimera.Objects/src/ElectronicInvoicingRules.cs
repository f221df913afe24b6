using System;

namespace Brimera.Objects;

/// <summary>
/// Règles pures de la facture électronique obligatoire : date d'échéance constante,
/// interrupteur imposé au-delà de l'échéance et bannière de rappel pendant les derniers jours
/// qui la précèdent.
/// </summary>
public static class ElectronicInvoicingRules
{
    /// <summary>
    /// Généralisation obligatoire.
    /// </summary>
    public static readonly DateTime MandatoryFrom = new DateTime(2027, 9, 1);

    /// <summary>Fenêtre de la bannière de rappel, en jours avant l'échéance.</summary>
    public const int ReminderLeadDays = 60;

    /// <summary>
    /// Message de refus lorsque l'option ne peut plus être désactivée.
    /// </summary>
    public const string RefusalMessage =
        "La facture électronique est obligatoire depuis le 1er septembre 2027 : l'interrupteur ne peut plus être éteint.";

    /// <summary>Phase obligatoire atteinte ou dépassée.</summary>
    public static bool IsMandatory(DateTime today)
    {
        // Only the date part is compared, so any time on the deadline day already counts as
        // mandatory.
        return today.Date >= MandatoryFrom;
    }

    /// <summary>
    /// Faut-il montrer le rappel ? Faux dès que l'option est allumée, que l'échéance est atteinte
    /// ou que la fenêtre n'a pas commencé.
    /// </summary>
    public static bool IsReminderDue(DateTime today, bool isEnabled)
    {
        // With a 60-day lead the window opens on 3 July 2027 and ends on 31 August; from 1
        // September it is false because the option is imposed.
        return !isEnabled && !IsMandatory(today) && today.Date >= MandatoryFrom.AddDays(-ReminderLeadDays);
    }

    /// <summary>
    /// Texte de la bannière de rappel, en anglais ou en français.
    /// </summary>
    public static string ReminderText(bool english)
    {
        // The date is printed as 01/09/2027 in both languages, so the banner follows MandatoryFrom
        // if it changes.
        return english
            ? "ELECTRONIC INVOICING MANDATORY ON " + MandatoryFrom.ToString("dd/MM/yyyy") + ": SETTINGS, ESTABLISHMENT"
            : "FACTURE ÉLECTRONIQUE OBLIGATOIRE LE " + MandatoryFrom.ToString("dd/MM/yyyy") + " : PARAMÈTRES, ÉTABLISSEMENT";
    }

    /// <summary>
    /// L'option, rendue au jour J : allumée, ou imposée par la date.
    /// </summary>
    public static bool IsEffectivelyEnabled(bool isEnabled, DateTime? enabledAtUtc, DateTime today,
            out DateTime? effectiveEnabledAtUtc)
    {
        // A stored activation keeps its own timestamp, even after the deadline.
        if (isEnabled)
        {
            effectiveEnabledAtUtc = enabledAtUtc;
            return true;
        }

        if (IsMandatory(today))
        {
            // When the date forces the option on, the deadline itself is given as the activation
            // time, marked UTC.
            effectiveEnabledAtUtc = DateTime.SpecifyKind(MandatoryFrom, DateTimeKind.Utc);
            return true;
        }

        // Not enabled and not yet mandatory: no activation time is given.
        effectiveEnabledAtUtc = null;
        return false;
    }
}
