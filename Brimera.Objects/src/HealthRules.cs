/*
 * Turns raw measurements into HealthPoint records whose state is Ok, Warning, Critical or
 * Unchecked, each with a French message. The measurements cover free disk, database size, licence
 * days, backup age, printer status, service timings, name resolution, firewall rules and the
 * WebView2 version. Each public check compares its input with the constants declared at the top,
 * picks a state, and builds the message with the fr-FR culture. Every result then passes through
 * Ok, Warning, Critical or Unchecked into Create, which fills Code, Label, State and Message. The
 * only static field is a read-only culture, so the checks share no mutable state and can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// Transforme une mesure technique en diagnostic français.
/// </summary>
public static class HealthRules
{
    /// <summary>
    /// Every number and date below is formatted with this culture, so decimals use a comma: 3.5 is
    /// shown as "3,5".
    /// </summary>
    static readonly CultureInfo S_FrenchCulture = CultureInfo.GetCultureInfo("fr-FR");

    /// <summary>
    /// This is a binary gigabyte (1024³ bytes), and it is the unit behind every "Go" shown in the
    /// messages.
    /// </summary>
    public const long BytesPerGigabyte = 1_073_741_824;
    /// <summary>
    /// Disk compares free space with strict less-than against both limits, so exactly 2 GiB is a
    /// warning.
    /// </summary>
    public const long DiskWarningBytes = 5L * BytesPerGigabyte;
    public const long DiskCriticalBytes = 2L * BytesPerGigabyte;

    public const long DatabaseWarningBytes = 3L * BytesPerGigabyte;
    /// <summary>
    /// 3584 MiB is 3.5 GiB, read against the "sur 4 Go" ceiling printed by DatabaseSize.
    /// </summary>
    public const long DatabaseCriticalBytes = 3_584L * 1024 * 1024;

    /// <summary>
    /// Licence compares with less-than-or-equal, so exactly 30 days left is a warning and exactly 7
    /// is critical.
    /// </summary>
    public const int LicenceWarningDays = 30;
    public const int LicenceCriticalDays = 7;

    /// <summary>Seuils des sauvegardes, en nombre de récurrences.</summary>
    public const int BackupWarningRecurrences = 1;
    /// <summary>
    /// Backup multiplies these by the recurrence in days. With a 7-day recurrence, a backup older
    /// than 7 days is a warning and older than 14 days is critical.
    /// </summary>
    public const int BackupCriticalRecurrences = 2;

    /// <summary>
    /// The message divides this by 1000 with integer division, so it shows "2 s".
    /// </summary>
    public const int EndpointTimeoutMs = 2000;
    /// <summary>
    /// A response of exactly 1000 ms is still Ok; 1001 ms becomes a warning.
    /// </summary>
    public const int EndpointSlowMs = 1000;

    /// <summary>
    /// Disque libre sur le lecteur de la base. Le test est strict :
    /// exactement 5 Go libres, c'est encore Ok.
    /// </summary>
    public static HealthPoint Disk(string code, string label, long freeBytes)
    {
        // For example, 3.5 GiB free gives "3,5 Go libres". The same text starts all three
        // outcomes.
        var freeText = ((double)freeBytes / BytesPerGigabyte).ToString("0.0",
            S_FrenchCulture)
            + " Go libres";
        // Critical is tested first because any value under 2 GiB is also under 5 GiB and would
        // otherwise be reported only as a warning.
        if (freeBytes < DiskCriticalBytes)
        {
            return Critical(code, label, freeText + " : libérer de la place sur le disque.");
        }
        if (freeBytes < DiskWarningBytes)
        {
            return Warning(code, label, freeText + " : libérer de la place sur le disque.");
        }
        return Ok(code, label, freeText + ".");
    }

    /// <summary>
    /// The code and label are fixed here, unlike most checks, which take them from the caller.
    /// </summary>
    public static HealthPoint DatabaseSize(long sizeBytes)
    {
        // Below 1 GiB the size is shown in whole MiB, so 536,870,912 bytes gives "512 Mo sur 4
        // Go". From 1 GiB up it is shown in Go with one decimal.
        var text = sizeBytes < BytesPerGigabyte
            ? (sizeBytes / (1024.0 * 1024)).ToString("0", S_FrenchCulture) + " Mo sur 4 Go"
            : ((double)sizeBytes / BytesPerGigabyte).ToString("0.0", S_FrenchCulture) + " Go sur 4 Go";
        // Both tests are strict: exactly 3.5 GiB stays a warning and exactly 3 GiB stays Ok.
        if (sizeBytes > DatabaseCriticalBytes)
        {
            return Critical("database-size", "Taille de la base",
                text + " : réduire la taille de la base.");
        }
        if (sizeBytes > DatabaseWarningBytes)
        {
            return Warning("database-size", "Taille de la base",
                text + " : surveiller la taille de la base.");
        }
        return Ok("database-size", "Taille de la base", text + ".");
    }

    /// <summary>
    /// Jours restants avant l'expiration de la licence.
    /// </summary>
    public static HealthPoint Licence(string code, string label, int remainingDays)
    {
        // A negative count is negated as a long so that int.MinValue cannot overflow; -3 gives
        // "Expirée depuis 3 jours". A count of 1 takes the singular form and 0 gives "0 jours
        // restants".
        var text = remainingDays < 0
            ? "Expirée depuis " + (-(long)remainingDays).ToString(S_FrenchCulture) + " jours"
            : remainingDays.ToString(S_FrenchCulture)
                + (remainingDays == 1 ? " jour restant" : " jours restants");
        // Any expired licence, and 0 days, falls into this branch because every negative count is
        // at most 7.
        if (remainingDays <= LicenceCriticalDays)
        {
            return Critical(code, label,
                text + " : contacter le revendeur pour renouveler la licence.");
        }
        if (remainingDays <= LicenceWarningDays)
        {
            return Warning(code, label,
                text + " : prévoir le renouvellement de la licence.");
        }
        return Ok(code, label, text + ".");
    }

    /// <summary>
    /// Ancienneté de la dernière sauvegarde réussie, mesurée en fonction de
    /// la récurrence. Le seuil se compare à l'âge exact, partie fractionnaire comprise.
    /// </summary>
    public static HealthPoint Backup(string code, string label, DateTime? lastSuccess,
        int recurrenceDays, DateTime now)
    {
        // With no successful backup the recurrence is not needed, so this returns before it is
        // read.
        if (lastSuccess == null)
        {
            return Critical(code, label,
                "Aucune sauvegarde réussie : vérifier la sauvegarde.");
        }
        // A zero or negative recurrence is raised to 1 so the thresholds stay at 1 and 2 days
        // instead of collapsing to zero or below.
        if (recurrenceDays < 1)
        {
            recurrenceDays = 1;
        }
        // The age is in fractional days, for example 1.5 for 36 hours.
        var age = (now - lastSuccess.Value).TotalDays;
        var ageFloor = Math.Floor(age);
        // Under one day the hours are truncated, so 0.75 days gives "18 h". Otherwise the days are
        // floored, so 2.9 gives "2 jours" and 1.4 gives "1 jour".
        var ageText = age < 1
            ? ((int)(age * 24)).ToString(S_FrenchCulture) + " h"
            : ageFloor.ToString("0", S_FrenchCulture) + (ageFloor == 1 ? " jour" : " jours");
        var text = "Dernière sauvegarde réussie il y a " + ageText;
        // The unrounded age is compared. With a recurrence of 1, an age of 2.0 is only a warning
        // while 2.01 is critical, yet both display "2 jours".
        if (age > BackupCriticalRecurrences * recurrenceDays)
        {
            return Critical(code, label,
                text + " : vérifier la sauvegarde.");
        }
        if (age > BackupWarningRecurrences * recurrenceDays)
        {
            return Warning(code, label,
                text + " : vérifier la sauvegarde.");
        }
        return Ok(code, label, text + ".");
    }

    /// <summary>
    /// Sauvegarde après les clôtures Z : un Z sans sauvegarde alerte, deux ou plus
    /// sont critiques.
    /// </summary>
    public static HealthPoint BackupAfterZ(string code, string label, DateTime? lastSuccess,
        int zWithoutBackup, string path = null)
    {
        // The path is added only when there is a last success and the path is not blank.
        var where = lastSuccess != null && !string.IsNullOrWhiteSpace(path) ? ", dans "
            + path : string.Empty;
        var lastText = lastSuccess != null
            ? "dernière le " + lastSuccess.Value.ToString("dd/MM/yyyy HH:mm",
                S_FrenchCulture) + where
            : "aucune sauvegarde réussie";
        // A count of 2 or more is critical and exactly 1 is a warning. Zero or a negative count
        // falls through to Ok.
        if (zWithoutBackup >= 2)
        {
            return Critical(code, label, zWithoutBackup.ToString(S_FrenchCulture)
                + " Z sans sauvegarde (" + lastText + ") : lancer une sauvegarde.");
        }
        if (zWithoutBackup == 1)
        {
            return Warning(code, label,
                "Le dernier Z n'a pas été"
                    + " suivi d'une sauvegarde (" + lastText + ") : lancer une sauvegarde.");
        }
        // When there is no last success at Ok level, the message says no Z has been closed.
        return Ok(code, label, lastSuccess != null
            ? "Dernière sauvegarde réussie le " + lastSuccess.Value.ToString(
                "dd/MM/yyyy HH:mm", S_FrenchCulture) + where + "."
            : "Aucun Z clôturé : rien à sauvegarder.");
    }

    /// <summary>
    /// Joignabilité de l'imprimante sur son adresse et son port.
    /// </summary>
    public static HealthPoint Printer(string code, string label, string address, int port,
        bool reachable)
    {
        // Only the reachability flag decides the state; the address and port appear in the
        // message.
        if (!reachable)
        {
            return Critical(code, label, "Imprimante injoignable sur " + address + ":" + port.ToString(
                S_FrenchCulture) + " : vérifier qu'elle est allumée et branchée au réseau.");
        }
        return Ok(code, label, "Imprimante joignable sur " + address + ":" + port.ToString(
            S_FrenchCulture) + ".");
    }

    /// <summary>
    /// États temps réel ESC/POS : capot, papier et erreur.
    /// </summary>
    public static HealthPoint EscPosPrinter(string code, string label, string address, int port,
        int? offlineStatus, int? paperStatus)
    {
        var where = address + ":" + port.ToString(S_FrenchCulture);
        // A status byte is used only when IsEscPosStatus accepts it; an unknown or rejected byte
        // contributes no bits.
        var deviceKnown = IsEscPosStatus(offlineStatus);
        var paperKnown = IsEscPosStatus(paperStatus);
        var problems = new List<string>();
        // Bit value 4 of the offline status means the cover is open.
        if (deviceKnown && (offlineStatus.Value & 4) != 0)
        {
            problems.Add("capot ouvert");
        }
        // Paper-out can come from bit 32 of the offline status or from bits 96 of the paper
        // status. Because of the else, "en erreur" (bit 64) is listed only when paper is not out,
        // so at most two problems are joined.
        if ((deviceKnown && (offlineStatus.Value & 32) != 0)
            || (paperKnown && (paperStatus.Value & 96) != 0))
        {
            problems.Add("plus de papier");
        }
        else if (deviceKnown && (offlineStatus.Value & 64) != 0)
        {
            problems.Add("en erreur");
        }
        if (problems.Count > 0)
        {
            return Critical(code, label, "Imprimante joignable sur " + where
                + ", " + string.Join(", ", problems) + ".");
        }
        // Paper bits 12 mean the roll is nearly out. This is only a warning and is reached only
        // when no critical problem was found.
        if (paperKnown && (paperStatus.Value & 12) != 0)
        {
            return Warning(code, label, "Imprimante joignable sur " + where + ", fin du rouleau proche.");
        }
        // When neither byte was accepted, the printer is still Ok but the message says it gave no
        // status.
        return Ok(code, label, deviceKnown || paperKnown
            ? "Imprimante joignable sur " + where + ", papier et capot en ordre."
            : "Imprimante joignable sur " + where + " ; elle ne donne pas son état.");
    }

    /// <summary>
    /// For example, 0x16 masked with 0x93 gives 0x12 and is accepted, while 0x92 keeps its high bit
    /// and is rejected.
    /// </summary>
    static bool IsEscPosStatus(int? status) =>
        // Bits fixes d'un octet d'état ESC/POS ; sinon, l'état n'est pas connu.
        status != null && (status.Value & 0x93) == 0x12;

    /// <summary>
    /// États ZPL : deux trames STX…ETX, champs séparés par des virgules ; la première
    /// porte le papier et la pause, la seconde la tête.
    /// </summary>
    public static HealthPoint ZplPrinter(string code, string label, string address, int port,
        string hostStatus)
    {
        var where = address + ":" + port.ToString(S_FrenchCulture);
        // The text is split on STX with empty pieces dropped, each piece is cut at its first ETX,
        // and the rest is split on commas. A null input yields zero frames.
        var frames = (hostStatus ?? string.Empty).Split('\u0002', StringSplitOptions.RemoveEmptyEntries)
            .Select(item => item.Split('\u0003')[0].Split(','))
            .ToArray();
        // These minimum field counts cover every index read below. A short or missing reply is
        // reported as Ok, not Unchecked.
        if (frames.Length < 2 || frames[0].Length < 12 || frames[1].Length < 11)
        {
            // Trames incomplètes : l'état reste inconnu.
            return Ok(code, label, "Imprimante joignable sur " + where
                + " ; elle ne donne pas son état.");
        }
        var problems = new List<string>();
        // The second field of the first frame, trimmed, equal to "1" means no labels left.
        if (frames[0][1].Trim() == "1")
        {
            problems.Add("plus d'étiquettes");
        }
        // The third field of the second frame equal to "1" means the head is open.
        if (frames[1][2].Trim() == "1")
        {
            problems.Add("tête ouverte");
        }
        if (problems.Count > 0)
        {
            return Critical(code, label, "Imprimante joignable sur " + where
                + ", " + string.Join(", ", problems) + ".");
        }
        // A pause, read from the third field of the first frame, is only a warning and is checked
        // after the critical problems.
        return frames[0][2].Trim() == "1"
            ? Warning(code, label, "Imprimante joignable sur " + where + ", en pause.")
            : Ok(code, label, "Imprimante joignable sur " + where
                + ", étiquettes et tête en ordre.");
    }

    /// <summary>
    /// Joignabilité nue, sans état métier : on nomme l'adresse et le port.
    /// </summary>
    public static HealthPoint Reachable(string code, string label, string address, int port,
        bool reachable)
    {
        var where = address + ":" + port.ToString(S_FrenchCulture);
        if (!reachable)
        {
            return Critical(code, label,
                "Ne répond pas sur " + where + " : vérifier qu'il est allumé et branché.");
        }
        return Ok(code, label, "Répond sur " + where + ".");
    }

    /// <summary>
    /// Interrogation d'un service de la caisse : connexion refusée, réponse d'un autre
    /// programme, ou silence au-delà de <see cref="EndpointTimeoutMs"/>.
    /// </summary>
    public static HealthPoint Endpoint(string code, string label, long? elapsedMs,
        EEndpointFailure failure = EEndpointFailure.NoAnswer)
    {
        // A null time means no usable answer; the failure kind only chooses the wording, and every
        // case here is critical.
        if (elapsedMs == null)
        {
            switch (failure)
            {
                case EEndpointFailure.Refused:
                    return Critical(code, label,
                        "Connexion refusée : le service n'écoute pas sur ce port. "
                            + "Redémarrer la caisse serveur ; "
                            + "si le défaut reste, lire son journal.");
                case EEndpointFailure.NotService:
                    return Critical(code, label,
                        "Une réponse arrive, mais pas celle du service de la caisse"
                            + " : un autre programme tient l'adresse. "
                            + "Redémarrer la caisse serveur.");
                // NoAnswer and any other value land here.
                default:
                    return Critical(code, label, "Ne répond pas en "
                        + (EndpointTimeoutMs / 1000).ToString(S_FrenchCulture)
                        + " s : le service de la caisse est bloqué"
                        + " ou surchargé. "
                        + "Refaire le bilan ; si le défaut reste, redémarrer"
                        + " la caisse serveur.");
            }
        }
        var answer = "Répond en " + elapsedMs.Value.ToString(S_FrenchCulture) + " ms";
        // Up to EndpointSlowMs inclusive is Ok; anything slower is a warning, never critical.
        if (elapsedMs.Value <= EndpointSlowMs)
        {
            return Ok(code, label, answer + ".");
        }
        return Warning(code, label, answer + " : lent, vérifier le réseau"
            + " et la charge du poste.");
    }

    /// <summary>
    /// Le nom du serveur : introuvable ou désignant un autre poste, on dit par quoi
    /// joindre la caisse.
    /// </summary>
    public static HealthPoint ServerName(string code, string label, string address,
        bool isThisMachine, string localIp)
    {
        // The local IP is added to the advice only when it is not null or empty.
        var who = string.IsNullOrEmpty(localIp)
            ? "son adresse IP" : "son adresse IP, " + localIp;
        // A null address means the name did not resolve. This is a warning, not critical, because
        // the devices can still use the IP.
        if (address == null)
        {
            return Warning(code, label, "Nom introuvable en " + (EndpointTimeoutMs / 1000).ToString(
                S_FrenchCulture) + " s : les appareils doivent joindre la caisse par " + who
                + ", ou ce nom est à corriger.");
        }
        if (!isThisMachine)
        {
            return Warning(code, label, "Désigne un autre poste (" + address
                + ") : joindre la caisse par " + who + ", ou corriger le DNS.");
        }
        return Ok(code, label, "Trouvé : " + address + ".");
    }

    /// <summary>
    /// Port entrant dans le Pare-feu Windows, vérifié sur chaque profil actif : une règle
    /// de blocage l'emporte, sinon une règle d'autorisation doit couvrir le port.
    /// </summary>
    public static HealthPoint Firewall(string code, string label, int port, int activeProfiles,
        int enabledProfiles, IEnumerable<FirewallRule> rules, string exePath)
    {
        // Only profile bits 1, 2 and 4 are considered, and any other bits are ignored. An
        // activeProfiles value of 5 gives profiles 1 and 4.
        var mine = new[] { 1, 2, 4 }.Where(p => (activeProfiles & p) != 0).ToList();
        var what = "Port TCP " + port.ToString(S_FrenchCulture);
        // With no active profile nothing is judged, so the result is Unchecked rather than
        // critical.
        if (mine.Count == 0)
        {
            return Unchecked(code, label, "Aucun réseau actif : "
                + "le pare-feu ne se vérifie pas.");
        }
        // A null rule set counts as empty, and null rules are skipped so the Covers calls below
        // never see null.
        var ruleList = (rules ?? Enumerable.Empty<FirewallRule>()).Where(r => r != null).ToList();
        var cleared = new List<string>();
        foreach (var profile in mine)
        {
            var profileName = FirewallRule.ProfileName(profile);
            // On a profile whose firewall is off, the port counts as open and its rules are not
            // consulted.
            if ((enabledProfiles & profile) == 0)
            {
                cleared.Add("pare-feu coupé sur le profil " + profileName);
                continue;
            }
            // À port égal, un blocage l'emporte sur n'importe quel nombre d'autorisations.
            var block = ruleList.FirstOrDefault(r => !r.Allow && r.Covers(port, profile, exePath));
            // The first blocking rule found ends the whole check, so later profiles are not
            // examined.
            if (block != null)
            {
                return Critical(code, label, what + " bloqué en entrée"
                    + " sur le profil " + profileName + " par la règle"
                    + " « " + block.Name + " »"
                    + " : la désactiver dans le Pare-feu Windows.");
            }
            // The first allowing rule that covers the port is the one named in the result.
            var allow = ruleList.FirstOrDefault(r => r.Allow && r.Covers(port, profile, exePath));
            if (allow == null)
            {
                return Critical(code, label, what + " fermé"
                    + " en entrée sur le profil " + profileName
                    + " : ajouter une règle entrante"
                    + " qui l'autorise dans le Pare-feu Windows.");
            }
            cleared.Add("profil " + profileName + ", règle « " + allow.Name
                + " »");
        }
        // This is reached only when every active profile is either disabled or has an allowing
        // rule and no blocking one. Each profile's note is joined with " ; ".
        return Ok(code, label, what + " ouvert en entrée ("
            + string.Join(" ; ", cleared) + ").");
    }

    /// <summary>
    /// Version du runtime WebView2 : sans lui, borne, back-office et afficheur client
    /// ne s'ouvrent pas.
    /// </summary>
    public static HealthPoint WebView2(string version)
    {
        // Any non-empty version string is accepted as is.
        if (!string.IsNullOrEmpty(version))
        {
            return Ok("webview2", "WebView2", "Version " + version + ".");
        }
        return Critical("webview2", "WebView2", "Absent : borne, back-office et afficheur "
            + "client ne s'ouvrent pas dans la caisse. L'installer : "
            + "afficheur client, WEBVIEW2, INSTALLER.");
    }

    /// <summary>
    /// Aucune réponse dans le délai donné ; le délai s'affiche en secondes.
    /// </summary>
    public static HealthPoint NoAnswer(string code, string label, int timeoutMs)
    {
        // The timeout is shown in seconds with at most one decimal: 1500 gives "1,5" and 2000
        // gives "2".
        return Critical(code, label, "Ne répond pas dans le délai de "
            + ((timeoutMs / 1000d).ToString("0.#", S_FrenchCulture))
            + " s : vérifier qu'il est allumé et branché.");
    }

    public static HealthPoint Warning(string code, string label, string message)
    {
        return Create(code, label, EHealthState.Warning, message);
    }

    public static HealthPoint Critical(string code, string label, string message)
    {
        return Create(code, label, EHealthState.Critical, message);
    }

    /// <summary>
    /// The reason is stored as the message unchanged.
    /// </summary>
    public static HealthPoint Unchecked(string code, string label, string reason)
    {
        return Create(code, label, EHealthState.Unchecked, reason);
    }

    /// <summary>
    /// Le contrôle n'a pas pu se faire : on le signale en critique, avec sa cause.
    /// </summary>
    public static HealthPoint Fail(string code, string label, string cause)
    {
        // The cause is wrapped as "Contrôle impossible : cause." and always reported as critical.
        return Critical(code, label, "Contrôle impossible : "
            + cause + ".");
    }

    public static HealthPoint Ok(string code, string label, string message)
    {
        return Create(code, label, EHealthState.Ok, message);
    }

    /// <summary>
    /// Every factory above ends here, so this is the single place where a HealthPoint is filled.
    /// </summary>
    static HealthPoint Create(string code, string label, EHealthState state, string message)
    {
        return new HealthPoint
        {
            Code = code,
            Label = label,
            State = state,
            Message = message
        };
    }
}
