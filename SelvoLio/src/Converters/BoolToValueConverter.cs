/*
 * Closes the toolkit's generic bool-to-value converters over double?, string, int and
 * LayoutOptions, and the value-to-bool converter over int. None adds members, so all behavior
 * comes from the base classes.
 */
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class BoolToDoubleConverter : BoolToValueConverter<double?>
{
}

public class BoolToStringConverter : BoolToValueConverter<string>
{
}

public class BoolToIntConverter : BoolToValueConverter<int>
{
}

public class BoolToLayoutOptionsConverter : BoolToValueConverter<LayoutOptions>
{
}

public class IntToBoolConverter : ValueToBoolConverter<int>
{
}
