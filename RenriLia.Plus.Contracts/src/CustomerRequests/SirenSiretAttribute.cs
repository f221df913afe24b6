/*
 * Validates 9- or 14-digit identifiers for data annotations. Whitespace is stripped first, then
 * length, digits-only and not-all-zeros are checked, then a Luhn checksum. Null, empty or
 * whitespace-only values pass, so presence must be enforced elsewhere.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.CustomerRequests;

public sealed class SirenSiretAttribute : ValidationAttribute
{
    public const string InvalidMessage = "SIREN/SIRET invalide : 9 ou 14 chiffres et une clé de contrôle valide sont requis. / Invalid SIREN/SIRET: 9 or 14 digits and a valid checksum are required.";

    public SirenSiretAttribute() : base(InvalidMessage)
    {
    }

    public static string Normalize(string value)
    {
        return new string((value ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
    }

    public static bool IsValidIdentifier(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return true;
        }

        string normalized = Normalize(value);
        if (normalized.Length is not (9 or 14) ||
            normalized.Any(c => c is < '0' or > '9') ||
            normalized.All(static c => c == '0'))
        {
            return false;
        }

        static bool HasValidChecksum(string digits)
        {
            int sum = 0;
            for (int index = digits.Length - 1; index >= 0; index--)
            {
                int digit = digits[index] - '0';
                // Doubles every second digit counting from the rightmost; a doubled 7 gives 14,
                // which is added as 5.
                if ((digits.Length - 1 - index) % 2 == 1)
                {
                    digit *= 2;
                }

                sum += digit > 9 ? digit - 9 : digit;
            }

            return sum % 10 == 0;
        }

        // A 14-digit value must pass the checksum on the whole string and also on its first nine
        // digits.
        return HasValidChecksum(normalized) &&
               (normalized.Length == 9 || HasValidChecksum(normalized[..9]));
    }

    public override bool IsValid(object value)
    {
        // Null passes, while any non-string value fails.
        return value is null || value is string text && IsValidIdentifier(text);
    }
}
