namespace SelvoLio.Converters;

/// <summary>
/// The name App.xaml gives <see cref="StringNullOrEmptyToBoolConverter"/>: true when the text has content.
/// </summary>
public class StringNullOrEmptyBoolConverter : StringNullOrEmptyToBoolConverter
{
}
