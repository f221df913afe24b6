/*
 * Pairs a display name with a hex colour string as a record.
 */
namespace SelvoLio.ViewModels
{
	public record NamedColor(
		string Name,
		string Hex

	);
}
