/*
 * Maps a sales-type Guid to a short code by comparing it with ten fixed Guids in turn. Its codes
 * are the keys both image converters use. A non-Guid value, including null, gives "Error", while
 * an unrecognised Guid gives null.
 */
using System.Globalization;

namespace SelvoLio.Converters;

public class SalesTypeIdToSalesTypeNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
       
        if (value is Guid)
        {
            var guid = (Guid)value;
            // Each branch builds its Guid from text on every call. The last constant ends in
            // hexadecimal A, so the tenth id maps to "WEB".
            if (guid == new Guid("00000000-0000-0000-0000-000000000001"))
            {
                return "SP";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000002"))
            {
                return "EMP";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000003"))
            {
                return "LIV";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000004"))
            {
                return "DIR";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000005"))
            {
                return "BAR";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000006"))
            {
                return "LIM";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000007"))
            {
                return "TER";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000008"))
            {
                return "UBER EATS";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-000000000009"))
            {
                return "DELIVEROO";
            }
            else if (guid == new Guid("00000000-0000-0000-0000-00000000000A"))
            {
                return "WEB";
            }
            // An unknown Guid returns null rather than "Error", which lets bindings tell a missing
            // type apart from a wrong value type.
            return null;
        }
        else
            return "Error";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
