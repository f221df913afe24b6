/*
 * Message statuses numbered 0 to 3: New (the default), Pending, Completed and Error.
 */
namespace Brimera.Objects;

public enum EMessageStatus
{
	New,
	Pending,
	Completed,
	Error
}
