/*
 * Integer codes for a task's state: pending, success, failed.
 */
namespace Brimera.Objects;

public class PosTaskStatus
{
	public const int Pending = 0;
	public const int Success = 1;
	public const int Failed = 2;
}
