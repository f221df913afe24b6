/*
 * Turns a role string into a display label. Matching ignores case and surrounding spaces, so "
 * Admin " and "ADMIN" both match.
 */
using System.Globalization;

namespace SelvoLio.Converters;

public class RoleToRoleName : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string role)
        {
            // Unmatched strings come back in their original form, untrimmed and with their
            // original case. Non-string values pass through as they are.
            return role.Trim().ToLowerInvariant() switch
            {
                "admin" => "Administrateur",
                "user" => "Utilisateur",
                "manager" => "Manager",
                _ => role
            };
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
